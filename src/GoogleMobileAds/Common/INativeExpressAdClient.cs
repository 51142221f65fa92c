#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling native express ad's member
    // functions and fields from platform-specific implementations.
    public interface INativeExpressAdClient
    {
        // Raised when an ad request successfully loaded an ad.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed to load an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the user returned from the app triggered by an ad.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the user is about to leave the application due to an ad.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Create a native express ad view with the specified ad unit ID, ad
        // size and position on the screen.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                                       AdPosition position);

        // Create a native express ad view with the specified ad unit ID,
        // size and position on the screen.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                                       int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows this native express ad view.
        void ShowNativeExpressAdView();

        // Hides this native express ad view.
        void HideNativeExpressAdView();

        // Destroys this native express ad view.
        void DestroyNativeExpressAdView();
    }
}
#endif
