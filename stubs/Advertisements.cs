// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized, unless NO_AD_FILL names
// "unity"; a shown ad prints one line and a video reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => IsReady("video");

        public static bool IsReady(string placementId) =>
            initialized && !(Environment.GetEnvironmentVariable("NO_AD_FILL") ?? "").Contains("unity");

        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: Unity " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
