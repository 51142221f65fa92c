#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling MobileAds methods
    // from platform specific implementations.
    public interface IMobileAdsClient
    {
        // Initializes the Google mobile ads native plug-in.
        void Initialize(string appId);
    }
}
#endif
