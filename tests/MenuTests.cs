/*
 * Tests the main menu and the skin panel: saved values on start, mode buttons, the looping skin
 * carousel, unlocking, the rewarded video and its ten-minute wait, sound, rate, share and the exit
 * prompt. Each test starts a fresh game with chosen saved values, presses buttons by name through
 * Game.Do and checks the printed screen, the saved values and the static managers.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MenuTests
{
  [Fact]
  public void StartShowsTheSavedJewelsHighScoreAndSound()
  {
    // A saved ckeckSoundPlay of 0 starts the game with sound off.
    string screen = Game.Start(("TOTALDIAMOND", 30), ("HighScore", 7), ("ckeckSoundPlay", 0));
    Assert.Contains("panel MainMenuPanel", screen);
    Assert.Contains("DiamondText: 30", screen);
    Assert.Contains("SoundBTN: soundOff", screen);
    Assert.Contains("ad: banner shown", screen);
    // Both sources start muted, and the stub prints a sound only from an unmuted source, so the
    // background music leaves no line.
    Assert.DoesNotContain("sound bgMusic", screen);
    Assert.True(AudioManager.Instanse.backgroundSource.mute && AudioManager.Instanse.shotSource.mute);
    Assert.Equal(7, DataManager.HIGHSCORE);
  }

  [Fact]
  public void AModeButtonSetsTheModeAndOpensTheSkinPanel()
  {
    Game.Start();
    string screen = Game.Do("PlayArcadeGame");
    // Arcade is mode 2.
    Assert.Equal(2, DataManager.GameMode);
    Assert.Contains("panel SelectSnakePanel", screen);
    Assert.DoesNotContain("panel MainMenuPanel", screen);
    // Opening the panel selects the first skin and scales it up.
    Assert.Contains("SNAKE1 scaled up", screen);
    Assert.Contains("PlayText: Play", screen);
  }

  [Fact]
  public void TheCarouselLoopsAndSnapsToTheNearestSkinWithItsCost()
  {
    Game.Start();
    // SNAKE10 has looped round to the left of SNAKE1.
    string screen = Game.Do("PlayClassicGame", "drag 130");
    Assert.Contains("SNAKE10 scaled up", screen);
    Assert.DoesNotContain("SNAKE1 scaled up", screen);
    // SNAKE10 costs 260 jewels.
    Assert.Contains("UnlockCost: $ 260", screen);
    // A drag of 130 snaps to 150, the nearest skin position, since skins lie 150 apart.
    Assert.Equal(150, MainMenuController.Instanse.panel.anchoredPosition.x);
  }

  [Fact]
  public void UnlockingWithEnoughJewelsTakesTheCostAndShares()
  {
    Game.Start(("TOTALDIAMOND", 150));
    // Dragging -150 moves one skin on to SNAKE2.
    string screen = Game.Do("PlayClassicGame", "drag -150", "PlayAndUnlockBTN");
    // SNAKE2 costs 100, so 150 jewels leave 50.
    Assert.Contains("DiamondText: 50", screen);
    Assert.Contains("PlayText: Play", screen);
    Assert.Contains("share: I just unlock new amazing Snake", screen);
    Assert.Equal(50, PlayerPrefs.GetInt("TOTALDIAMOND"));
    // The unlocked skin is saved as owned with the value 1.
    Assert.Equal(1, PlayerPrefs.GetInt("SNAKE2"));
  }

  [Fact]
  public void UnlockingWithTooFewJewelsAsksForMoreAndDisablesBackAndVideo()
  {
    Game.Start(("TOTALDIAMOND", 30));
    string screen = Game.Do("PlayClassicGame", "drag -150", "PlayAndUnlockBTN");
    // 30 jewels against a cost of 100 leaves 70 still needed.
    Assert.Contains("MoreDiamondCalculationText: You need 70 more Jewels to unlock this snake", screen);
    Assert.Contains("BackToMainPanelBtn disabled", screen);
    Assert.Contains("ShowVideoRewarded disabled", screen);
    // Pressing a disabled button reports it instead of running its action.
    Assert.Contains("BackToMainPanelBtn is disabled", Game.Do("BackToMainPanelBtn"));
    screen = Game.Do("CloseMoreDiamondPanel");
    // Closing the panel enables the back and video buttons again, and no jewels are taken.
    Assert.DoesNotContain("disabled", screen);
    Assert.Contains("DiamondText: 30", screen);
    Assert.Equal(0, PlayerPrefs.GetInt("SNAKE2"));
  }

  [Fact]
  public void TheRewardedVideoAddsTwentyJewelsThenWaitsTenMinutes()
  {
    Game.Start(("TOTALDIAMOND", 5));
    // The stub's video raises the reward and then the close, both at once.
    Assert.Contains("ad: rewarded video shown", Game.Do("PlayClassicGame", "ShowVideoRewarded"));
    // After the close a new video is loaded for the next offer.
    Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    // The reward shows after a second of play: 5 saved plus 20 gives 25.
    Assert.Contains("DiamondText: 25", Game.Do("wait 1"));
    Assert.Equal(25, PlayerPrefs.GetInt("TOTALDIAMOND"));
    string screen = Game.Do("ShowVideoRewarded");
    Assert.DoesNotContain("ad: rewarded video shown", screen);
    // Right after a reward, the panel counts down from just under ten minutes, so the minutes
    // shown begin with 9.
    Assert.Contains("VideoAdsTimeText: Comeback after 9:", screen);
    Assert.DoesNotContain("panel VideoAdsTimePanel", Game.Do("CloseVideoAdsTimePanel"));
  }

  [Fact]
  public void TheVideoIsOfferedAgainTenMinutesAfterTheLastReward()
  {
    Game.Start();
    // A last reward eleven minutes ago is past the ten-minute wait, so the video is offered at
    // once.
    PlayerPrefs.SetString("StartTime", DateTime.Now.AddMinutes(-11).ToString());
    Assert.Contains("ad: rewarded video shown", Game.Do("PlayClassicGame", "ShowVideoRewarded"));
  }

  [Fact]
  public void SoundButtonMutesBothSourcesAndIsSaved()
  {
    Game.Start();
    string screen = Game.Do("SoundBTN");
    Assert.Contains("SoundBTN: soundOff", screen);
    // The choice is saved, with 0 for sound off.
    Assert.Equal(0, PlayerPrefs.GetInt("ckeckSoundPlay"));
    Assert.True(AudioManager.Instanse.backgroundSource.mute && AudioManager.Instanse.shotSource.mute);
    // Sources are muted right away, so the button click on the next press prints nothing.
    Assert.DoesNotContain("sound buttonClick", Game.Do("PlayClassicGame"));
  }

  [Fact]
  public void RateOpensTheStorePageAndShareSharesTheMessage()
  {
    Game.Start();
    Assert.Contains("open https://play.google.com/store/apps/details?id=snake.classic.or.retro.king", Game.Do("RateGameBTN"));
    // Sharing first captures the screen to a file under persistentDataPath, which the stub writes
    // at once.
    Assert.Contains("share: Play Classic Retro Snake!", Game.Do("ShareGameBTN"));
    // The screenshot shared beside the message is there.
    Assert.True(File.Exists(Application.persistentDataPath + "/screenshodfhfhst.png"));
  }

  [Fact]
  public void TheBackKeyOpensTheExitPromptWhichClosesOrQuits()
  {
    Game.Start();
    Assert.Contains("panel ExitGamePanel", Game.Do("key Escape"));
    string screen = Game.Do("NoExitGameBTN");
    Assert.DoesNotContain("panel ExitGamePanel", screen);
    // Declining the exit prompt closes it and shows an interstitial.
    Assert.Contains("ad: interstitial shown", screen);
    bool quit = false;
    // Application.Quit raises quitting, so the handler records whether the game quit; it is
    // removed afterwards so that no later test sees it.
    Action quitting = () => quit = true;
    Application.quitting += quitting;
    Game.Do("key Escape", "YesExitGameBTN");
    Application.quitting -= quitting;
    Assert.True(quit);
  }

  [Fact]
  public void BackReturnsFromTheSkinPanelToTheMainPanel()
  {
    Game.Start();
    string screen = Game.Do("PlayEndlessGame", "BackToMainPanelBtn");
    // Back hides the skin panel and shows the main panel again.
    Assert.Contains("panel MainMenuPanel", screen);
    Assert.DoesNotContain("panel SelectSnakePanel", screen);
  }
}
