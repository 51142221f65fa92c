#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling native ad loader's member
    // functions and fields from platform-specific implementations.
    public interface IAdLoaderClient
    {
        // Raised when an ad request failed to load an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Calls the loadAd method of the AdLoader.
        void LoadAd(AdRequest request);
    }
}
#endif
