// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): ready once initialized with a
// game id; a shown video prints a line and reports its result at once (Finished, or the result
// set in Advertisement.ShowResultForTests).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static bool isShowing
        {
            get { return false; }
        }

        /// <summary>
        /// The result that Show reports, as if the user had watched to the end by default.
        /// </summary>
        public static ShowResult ShowResultForTests { get; set; } = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Unity Ads] Video shown");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResultForTests);
        }
    }
}
