// Stand-in for the GameAnalytics SDK (an analytics service, not rebuilt): logs each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void Initialize () { Debug.Log ("GameAnalytics initialised"); }
        public static void NewProgressionEvent (GAProgressionStatus status, string progression01) { Debug.Log ("GameAnalytics: " + status + " " + progression01); }
        public static void NewProgressionEvent (GAProgressionStatus status, string progression01, int score) { Debug.Log ("GameAnalytics: " + status + " " + progression01 + " " + score); }
        public static void NewDesignEvent (string eventName) { Debug.Log ("GameAnalytics: " + eventName); }
    }
}
