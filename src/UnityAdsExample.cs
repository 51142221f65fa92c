using UnityEngine;

/// Example script showing how to invoke the Unity Ads advertisement.
public class UnityAdsExample : MonoBehaviour {
  // Use this for initialization
	void Start () {
    // Only initializes the ad service; no ad is shown here.
    UnityAdsHelper.Initialize();
	}
}
