#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS


using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Positions of ad views on the screen.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
#endif
