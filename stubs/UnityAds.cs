// Stand-in for Unity Ads (an ad service, not rebuilt): supported, ready once initialised, and every video is watched to the end.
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

        public static bool isSupported = true;

        public static void Initialize (string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log ("Ads initialised: " + gameId);
        }

        public static bool IsReady () { return isSupported && initialized; }

        public static void Show () { Show ("video", null); }

        public static void Show (string placementId, ShowOptions showOptions)
        {
            Debug.Log ("Ad shown: " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback (ShowResult.Finished);
        }
    }
}
