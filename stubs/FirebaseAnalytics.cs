// Stand-in for Firebase analytics: prints each event it is given while enabled.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FirebaseAnalytics
{
    static bool enabled;

    public static void Init() { }

    public static void SetEnabled(bool value) => enabled = value;

    public static void SetMinimumSessionDuration(long milliseconds) { }

    public static void SetSessionTimeoutDuration(long milliseconds) { }

    public static void LogEvent(string name, Dictionary<string, object> parameters)
    {
        if (enabled) Console.WriteLine("analytics: " + name + (parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))));
    }
}
