using UnityEngine;
using UnityEngine.Advertisements;

/// Initializes the Unity Ads service from the UnityAdsSettings asset in Resources.
public static class UnityAdsHelper
{
  public static void Initialize()
  {
    UnityAdsSettings settings = Resources.Load<UnityAdsSettings>("UnityAdsSettings");
    if(settings == null)
    {
      Debug.Log("Failed to initialize Unity Ads. Settings file not found.");
      return;
    }

#if UNITY_IOS
    string gameId = settings.iosGameId;
#else
    string gameId = settings.androidGameId;
#endif

    if(settings.showInfoLogs)
    {
      Debug.Log("Initializing Unity Ads with game ID " + gameId + (settings.enableTestMode ? " in test mode" : ""));
    }

    Advertisement.Initialize(gameId, settings.enableTestMode);

    if(settings.showDebugLogs)
    {
      Debug.Log("Unity Ads initialized: " + Advertisement.isInitialized);
    }
  }
}
