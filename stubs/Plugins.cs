// Stand-ins for the game's outside services, which can't be had here: each prints one line of what it was
// asked (kept in Host.Output where a test can read it) and does nothing else.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    // Stand-in for the ad service.
    public static class Advertisement
    {
        public static void Initialize(string gameId) => Host.Print("ads: initialize " + gameId);
        public static void Show() => Host.Print("ads: show");
    }
}

// Stand-in for the analytics plug-in: a component on the services object.
public class CGoogleAnalytics : MonoBehaviour
{
    public AnalyticsTracker analytics = new AnalyticsTracker();
}

public class AnalyticsTracker
{
    public void TrackEvent(string category, string action, string label, long value) =>
        Host.Print($"analytics: {category} | {action} | {label} | {value}");
}

// Stand-in for the exit-dialog plug-in.
public static class pjw
{
    public static void Show(int kind, string text) => Host.Print($"exit dialog: {kind} {text}");
}
