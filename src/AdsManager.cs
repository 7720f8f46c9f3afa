using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Kept alive across scenes; a second copy destroys its own GameObject in Awake, but every copy
/// still calls Request.
/// </summary>
public class AdsManager : MonoBehaviour {

  public static AdsManager Instanse;

  //google ads ids
  public string AndroidBannerID;
  public string AndroidInterstitalID;
  public string AndroidRewardVideoID;

  [Space]
  //apple ads id
  public string iOSBannerID;
  public string iOSInterstitalID;
  public string iOSRewardVideoID;

  private string bannerID;
  private string interstitialID;
  private string rewardVideoID;

  private InterstitialAd interstitial;
  private RewardBasedVideoAd rewardVideo;
  private BannerView bannerView;

  private const string URL = "http://ads.example/GameWebServices/ManageAds/Services/ManageAds.php?appid=snake.classic.or.retro.king";

  private void Awake()
  {
    if (Instanse != null)
    {
      Destroy(gameObject);
    }
    else
    {
      Instanse = this;
      DontDestroyOnLoad(gameObject);
    }
    // Runs for duplicates too, so each scene load that brings a copy fetches the ad priority
    // again.
    Request();
  }
  // Use this for initialization
  void Start() {
    // An iOS build takes the iOS IDs; every other build the Android IDs.
#if UNITY_IOS
    bannerID = iOSBannerID;
    interstitialID = iOSInterstitalID;
    rewardVideoID = iOSRewardVideoID;
#else
    bannerID = AndroidBannerID;
    interstitialID = AndroidInterstitalID;
    rewardVideoID = AndroidRewardVideoID;
#endif
    rewardVideo = RewardBasedVideoAd.Instance;
    // Handlers are added to the shared RewardBasedVideoAd instance, so adding them again would
    // fire them twice.
    rewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
    rewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    rewardVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
    RequestRewardedVideo();
  }

  //banner ads functions
  public void ShowBannerAds()
  {
    // The first call only creates and loads the banner; later calls show the one already created.
    if (bannerView != null)
    {
      ShowLoadedBannerAds();
    }
    else
    {
      bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
      bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;

      AdRequest request = new AdRequest.Builder()
        .Build();

      bannerView.LoadAd(request);
    }
  }

  void ShowLoadedBannerAds()
  {
    if (bannerView != null)
    {
      bannerView.Show();
    }
  }

  public void HideBannerAds()
  {
    if (bannerView != null)
    {
      bannerView.Hide();
    }
  }

  public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    print("HandleFailedToReceiveAd event received with message: "
      + args.Message);
  }

  //Interstial Ads
  public void ShowInterstitialAds(bool isCompalusory)
  {
    // Throws if RequestInterstitialAds has not run yet, since interstitial starts null.
    if (interstitial.IsLoaded())
    {
      // With priority 5, randomValue is 0 to 998 and 200 of those 999 values are multiples of 5, so
      // about one call in five shows the ad.
      int randomValue = Random.Range(0, 999);
      // A priority of zero makes the modulo throw unless isCompalusory short-circuits first.
      if (isCompalusory || randomValue % DataManager.AdsPriority == 0)
      {
        interstitial.Show();
      }
    }
  }

  public void RequestInterstitialAds()
  {
    // The ad before this one has shown or is replaced, so it is released.
    if (interstitial != null)
    {
      interstitial.Destroy();
    }
    interstitial = new InterstitialAd(interstitialID);
    AdRequest request = new AdRequest.Builder()
      .Build();

    interstitial.OnAdOpening += Interstitial_OnAdOpened;
    interstitial.OnAdClosed += Interstitial_OnAdClosed;
    interstitial.LoadAd(request);
  }

  void Interstitial_OnAdOpened(object sender, System.EventArgs e)
  {
    // Pauses gameplay while the ad covers the screen; the close handler restores it.
    Time.timeScale = 0;
  }

  void Interstitial_OnAdClosed(object sender, System.EventArgs e)
  {
    Time.timeScale = 1;
    // An interstitial shows only once, so a fresh one is loaded after each close.
    RequestInterstitialAds();
  }

  //Rewarded Ads
  public void ShowRewardedVideoAds()
  {
    if (rewardVideo.IsLoaded())
    {
      rewardVideo.Show();
    }
  }

  public void RequestRewardedVideo()
  {
    AdRequest request = new AdRequest.Builder()
      .Build();

    rewardVideo.LoadAd(request, rewardVideoID);
  }

  public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
  {
    // The current time is stored under this key as the start of the reward period.
    PlayerPrefs.SetString("StartTime", System.DateTime.Now.ToString());
    MainMenuController.Instanse.SetDiamondTextAfterShowVideo();
    // Clearing this flag lets the menu offer the video again.
    MainMenuController.Instanse.hasShowVideoAds = false;
    RequestRewardedVideo();
  }

  public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
  {
    RequestRewardedVideo();
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    print("HandleRewardBasedVideoFailedToLoad event received with message: "
      + args.Message);
  }


  public void Request()
  {
    WWW req = new WWW(URL);
    StartCoroutine(OnResponse(req));
  }

  private IEnumerator OnResponse(WWW req)
  {
    yield return req;
    // The service returns a JSON array; stripping the brackets leaves one object for JsonUtility,
    // which cannot parse a top-level array. This also removes any brackets inside string values.
    string newRespone = req.text.Replace("]", string.Empty);
    req.Dispose();
    newRespone = newRespone.Replace("[", string.Empty);
    SnakeGameAds snakeGameAds = JsonUtility.FromJson<SnakeGameAds>(newRespone);

    // int.Parse throws on an empty or non-numeric Priority, so AdsPriority then keeps its previous
    // value.
    DataManager.AdsPriority = int.Parse(snakeGameAds.Priority);
  }
}

[System.Serializable]
public class SnakeGameAds
{
  public string ID;
  public string Name;
  public string Icon;
  public string AppID;
  public string Priority;
  public string RateFlag;
  public string ExtraPeram;
}
