// Stand-in for the AppsFlyer Unity plug-in (global AppsFlyer class): tracking calls go to the console.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string appleAppId) { }
    public static void setIsDebug(bool shouldEnable) { }
    public static void init(string devKey, string callbackObject = null) { Debug.Log("AppsFlyer.init"); }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var parts = new List<string>();
        if (eventValues != null) foreach (var p in eventValues) parts.Add(p.Key + "=" + p.Value);
        Debug.Log("AppsFlyer event: " + eventName + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
    }
}
