#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This interface is required for decoupling custom native template ad's
    // member functions and fields from platform-specific implementations.
    public interface ICustomNativeTemplateClient
    {
        // Return the template ID associated with this ad.
        string GetTemplateId();

        // Returns the byte array rendering for the given key.
        byte[] GetImageByteArray(string key);

        // Returns the list of names of all image and string assets.
        List<string> GetAvailableAssetNames();

        // Returns the text rendering for the given key.
        string GetText(string key);

        // Simulates a click on a named image or string asset.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
#endif
