/*
 * Watch asks AdsController to show a skippable video ad.
 */
using UnityEngine;

public class WatchAdd: MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}

    public void Watch() {
        AdsController.Instance().TryToShowVideoBannerSkippable(true);
    }
}
