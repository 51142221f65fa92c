using System;
using UnityEngine;

/// Settings related to integrating your game with the Unity Ads service.
///
/// Object of this type are stored in an Asset file and can
/// be edited in the UnityEditor using the Services->Unity Ads
/// menu item.
public class UnityAdsSettings : ScriptableObject
{
  /// Default iOS Game ID.
  public const string defaultIosGameId = "YOUR_IOS_GAME_ID";
  /// Default Android Game ID.
  public const string defaultAndroidGameId = "YOUR_ANDROID_GAME_ID";

  /// iOS Game ID.
  public string iosGameId;
  /// Android Game ID.
  public string androidGameId;
  /// Indicate if customized logs should be written when using a Development Build.
  public bool showInfoLogs;
  /// Indicate if customized debug logs should be written when using a Development Build.
  public bool showDebugLogs;
  /// Indicate to run the application in test mode.
  public bool enableTestMode = true;
  /// Indicate if customized warning logs should be written when using a Development Build.
  public bool showWarningLogs = true;
  /// Indicate if customized error logs should be written when using a Development Build.
  public bool showErrorLogs = true;

  public UnityAdsSettings()
  {
    iosGameId = defaultIosGameId;
    androidGameId = defaultAndroidGameId;
  }
}
