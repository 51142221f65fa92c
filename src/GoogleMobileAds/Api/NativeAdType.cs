#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System;

namespace GoogleMobileAds.Api
{
    // Enum that describes the format of a single type of native ad.
    public enum NativeAdType
    {
        CustomTemplate
    };
}
#endif
