// Stand-in for the AdMob plugin (AndroidAdMob, SA.Common.Pattern): interstitials, rewarded videos and
// banners load at once and fill, unless NO_AD_FILL names "admob"; a shown ad prints one line.
using System;
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : new()
    {
        static T instance;
        public static T Instance => instance == null ? instance = new T() : instance;
    }
}

namespace AndroidAdMob
{
    public static class Client
    {
        public static Action OnInterstitialLoaded, OnInterstitialOpened;

        internal static bool Fill => !(Environment.GetEnvironmentVariable("NO_AD_FILL") ?? "").Contains("admob");

        public static void Init(string bannersUnitId) { }

        public static void SetInterstisialsUnitID(string unitId) { }
    }

    public enum GADBannerSize { SMART_BANNER }

    public class AndroidAdMobController
    {
        public Action OnRewardedVideoLoaded, OnRewardedVideoAdClosed;
        public Action<string, int> OnRewarded;
        bool interstitialLoaded, videoLoaded;

        public void SetRewardedVideoAdUnitID(string unitId) { }

        public void LoadInterstitialAd()
        {
            interstitialLoaded = Client.Fill;
            if (interstitialLoaded) Client.OnInterstitialLoaded?.Invoke();
        }

        public void ShowInterstitialAd()
        {
            if (!interstitialLoaded) return;
            interstitialLoaded = false;
            Console.WriteLine("ad: AdMob interstitial");
            Client.OnInterstitialOpened?.Invoke();
        }

        public void LoadRewardedVideo()
        {
            videoLoaded = Client.Fill;
            if (videoLoaded) OnRewardedVideoLoaded?.Invoke();
        }

        public void ShowRewardedVideo()
        {
            if (!videoLoaded) return;
            videoLoaded = false;
            Console.WriteLine("ad: AdMob rewarded video");
            // Here the reward and close callbacks fire at once inside Show; a real rewarded video
            // calls them after the viewer finishes.
            OnRewarded?.Invoke("reward", 1);
            OnRewardedVideoAdClosed?.Invoke();
        }

        public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) => new GoogleMobileAdBanner();
    }

    /// <summary>A banner loads as it is made and shows at once; ShowOnLoad matters only to one still loading.</summary>
    public class GoogleMobileAdBanner
    {
        public bool IsLoaded, IsOnScreen, ShowOnLoad = true;

        public GoogleMobileAdBanner()
        {
            IsLoaded = Client.Fill;
            if (IsLoaded) Show();
        }

        public void Show()
        {
            IsOnScreen = true;
            Console.WriteLine("ad: banner shown");
        }

        public void Hide()
        {
            IsOnScreen = false;
            Console.WriteLine("ad: banner hidden");
        }
    }
}
