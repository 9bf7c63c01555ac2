// Stand-in for the AppsFlyer analytics plug-in: nothing is sent anywhere; each call is logged.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("AppsFlyer setAppsFlyerKey " + key);

    public static void setAppID(string appId) => Debug.Log("AppsFlyer setAppID " + appId);

    /// <summary>
    /// No callback reaches the named object here; the plug-in sends its conversion data there.
    /// </summary>
    public static void init(string key, string callbackObjectName) => Debug.Log($"AppsFlyer init {key} {callbackObjectName}");

    public static void trackEvent(string eventName, string eventValue) => Debug.Log($"AppsFlyer trackEvent {eventName} {eventValue}");

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log($"AppsFlyer trackRichEvent {eventName} {string.Join(", ", eventValues)}");
}
