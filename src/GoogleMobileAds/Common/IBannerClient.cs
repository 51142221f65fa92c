#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling banner views from platform
    // specific implementations.
    public interface IBannerClient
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

        // Create a banner view with the specified ad unit ID, ad size and
        // position.
        void CreateBannerView(
                string adUnitId, AdSize adSize, AdPosition position);

        // Create a banner view with the specified ad unit ID, size and
        // position on the screen.
        void CreateBannerView(
                string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows this banner view.
        void ShowBannerView();

        // Hides this banner view.
        void HideBannerView();

        // Destroys this banner view.
        void DestroyBannerView();
    }
}
#endif
