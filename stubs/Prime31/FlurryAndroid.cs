// Stand-in for FlurryAndroid (Prime31 Flurry analytics plugin for Android, not available here): each call writes
// a line to the log and keeps the session state and the timed events still open, for tests to read.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAndroid
{
    public static bool sessionStarted;
    public static readonly List<string> openTimedEvents = new List<string>();

    public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool useHttps)
    {
        sessionStarted = true;
        Host.Log?.Invoke("Flurry: session started");
    }

    public static void logEvent(string eventName)
    {
        Host.Log?.Invoke("Flurry: " + eventName);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        if (isTimed)
        {
            openTimedEvents.Add(eventName);
        }
        Host.Log?.Invoke("Flurry: " + eventName + (isTimed ? " (timed, started)" : ""));
    }

    public static void endTimedEvent(string eventName)
    {
        openTimedEvents.Remove(eventName);
        Host.Log?.Invoke("Flurry: " + eventName + " (timed, ended)");
    }

    public static void onEndSession()
    {
        sessionStarted = false;
        Host.Log?.Invoke("Flurry: session ended");
    }
}
