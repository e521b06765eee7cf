// Stand-in for the Unity Ads and Google Mobile Ads plug-ins: no ad network is reached and no video
// plays. Unity Ads is ready once initialized and reports a shown ad as finished; before that, as
// failed. Google Mobile Ads holds only the names the game's scripts use.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement.Show " + placementId);
            if (showOptions.resultCallback != null)
                showOptions.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
