// Stand-ins for the two plug-ins of the Unity build: Google Mobile Ads (an ad service, not rebuilt)
// and NativeShare (the phone's share sheet, not rebuilt). Ads load at once; a shown ad prints one
// line and raises the events that a shown ad raises; a share prints the text it would share.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
  public class AdRequest
  {
    public class Builder
    {
      public AdRequest Build() => new AdRequest();
    }
  }

  public class AdSize
  {
    public static readonly AdSize SmartBanner = new AdSize();
  }

  public enum AdPosition { Bottom }

  public class AdFailedToLoadEventArgs : EventArgs
  {
    public string Message;
  }

  public class BannerView
  {
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    /// <summary>A loaded banner shows itself.</summary>
    public void LoadAd(AdRequest request) => Show();
    public void Show() => Debug.Log("ad: banner shown");
    public void Hide() => Debug.Log("ad: banner hidden");
  }

  public class InterstitialAd
  {
    bool loaded;
    public event EventHandler<EventArgs> OnAdOpening, OnAdClosed;
    public InterstitialAd(string adUnitId) { }
    public void LoadAd(AdRequest request) => loaded = true;
    public bool IsLoaded() => loaded;
    /// <summary>A destroyed ad no longer shows.</summary>
    public void Destroy() => loaded = false;

    /// <summary>An ad shows once; it opens and is closed at once.</summary>
    public void Show()
    {
      loaded = false;
      Debug.Log("ad: interstitial shown");
      OnAdOpening?.Invoke(this, EventArgs.Empty);
      OnAdClosed?.Invoke(this, EventArgs.Empty);
    }
  }

  public class RewardBasedVideoAd
  {
    bool loaded;
    public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
    public event EventHandler<EventArgs> OnAdRewarded, OnAdClosed;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
    public bool IsLoaded() => loaded;

    /// <summary>The video is watched to its end, so the reward comes before the close.</summary>
    public void Show()
    {
      loaded = false;
      Debug.Log("ad: rewarded video shown");
      OnAdRewarded?.Invoke(this, EventArgs.Empty);
      OnAdClosed?.Invoke(this, EventArgs.Empty);
    }
  }
}

public static class NativeShare
{
  public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText) =>
    Debug.Log("share: " + body);
}
