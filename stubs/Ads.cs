// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements) that AdsController and
// UnityAdsHelper call: it is ready once initialised, and a video shown answers "finished". And the
// four types of the Google Mobile Ads SDK that the vendored interfaces in src/GoogleMobileAds/Common
// name; nothing calls them, so they are empty.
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
        public static bool isInitialized { get; internal set; }
        internal static bool testMode;
        internal static string gameId;

        public static void Initialize(string appId, bool enableTestMode)
        {
            gameId = appId;
            testMode = enableTestMode;
            isInitialized = true;
        }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
