#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling interstitials from platform
    // specific implementations.
    public interface IInterstitialClient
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

        // Creates an instance of an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Returns whether an ad is available or not.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
#endif
