// Stand-in for the Unity Ads service (UnityEngine.Advertisements): Initialize loads one ad, Show plays it at once
// and answers Finished; none is ready again until the next Initialize. Nothing is shown to anyone.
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
        static bool ready;

        public static bool isShowing => false;

        public static void Initialize(string gameId) => ready = true;

        public static bool IsReady() => ready;

        public static void Show() => Show("video", new ShowOptions());

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ready = false;
            Debug.Log("Ad shown: " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
