using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows the video ads; onVideoFinished runs once when a shown video ends finished.
/// </summary>
public class AdsController
{
  static AdsController instance;
  public static AdsController Instance()
  {
    if(instance == null) instance = new AdsController();
    return instance;
  }

  public Action onVideoFinished;

  public void TryToShowVideoBanner()
  {
    Show("rewardedVideo");
  }

  /// <summary>
  /// A skippable request shows the plain video, which may be skipped; otherwise the rewarded one.
  /// </summary>
  public void TryToShowVideoBannerSkippable(bool skippable)
  {
    Show(skippable ? "video" : "rewardedVideo");
  }

  void Show(string placement)
  {
    if(!Advertisement.IsReady(placement))
    {
      Debug.Log("Ad " + placement + " is not ready");
      return;
    }

    ShowOptions options = new ShowOptions();
    options.resultCallback = HandleShowResult;
    Advertisement.Show(placement, options);
  }

  void HandleShowResult(ShowResult result)
  {
    Debug.Log("Ad " + result);
    if(result != ShowResult.Finished || onVideoFinished == null)
      return;

    Action finished = onVideoFinished;
    onVideoFinished = null;
    finished();
  }
}
