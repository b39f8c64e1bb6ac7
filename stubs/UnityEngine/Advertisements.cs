// Stand-in for Unity Ads: every rewarded ad is ready after Initialize and finishes at once.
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

        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing rewarded ad");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
