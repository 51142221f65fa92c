#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS

namespace GoogleMobileAds.Api
{
    // Describes the gender of an user.
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    };
}
#endif
