/*
 * Tests the game scene in classic and endless modes: skin choice, eating and growth, deaths
 * against the tail and the frame, edge wrapping, pause, retry and going home. Each test starts a
 * fresh game through Game. It moves food or adds prefabs in the head's path, advances time with
 * waits and reads the printed screen and the objects found by tag.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
  [Fact]
  public void PlayingAnOwnedSkinLoadsTheGameWithThatSkin()
  {
    // SNAKE3 saved as 1 marks the third skin as owned, so Play loads it instead of asking for
    // jewels.
    Game.Start(("SNAKE3", 1));
    // Each skin is 150 wide in the carousel, so dragging -300 moves two skins on, from the first
    // to the third.
    string screen = Game.Do("PlayClassicGame", "drag -300", "PlayAndUnlockBTN");
    Assert.Contains("scene 1", screen);
    Assert.Contains("ad: banner hidden", screen);
    // The skin index counts from zero, so the third skin is 2.
    Assert.Equal(2, DataManager.SnakeIndex);
    Assert.Equal("Skin3", GameObject.Find("Head").GetComponent<Animator>().runtimeAnimatorController.name);
  }

  [Fact]
  public void ClassicHasFramesAndFoodScoresGrowsTheTailAndComesBack()
  {
    Game.Play("PlayClassicGame");
    Assert.Equal(4, GameObject.FindGameObjectsWithTag("Border").Length);
    GameObject eaten = Game.Food;
    // Food two cells straight ahead is reached in the next 0.3 seconds.
    eaten.transform.position = Game.Head.position + new Vector3(0, 2, 0);
    string screen = Game.Do("wait 0.3");
    Assert.Contains("ScoreText: 1", screen);
    Assert.Contains("sound Eat", screen);
    Assert.True(eaten == null);
    // The eaten food is destroyed and exactly one new food takes its place.
    Assert.Single(GameObject.FindGameObjectsWithTag("Food"));
    Game.Do("wait 0.1");
    Assert.Equal(2, GameObject.FindGameObjectsWithTag("Tail").Length);
  }

  [Fact]
  public void RunningIntoTheSnakesOwnTailEndsTheGame()
  {
    Game.Play("PlayClassicGame");
    // Moves the existing food off the head's path so that only the placed food is eaten.
    Game.Food.transform.position = new Vector3(3, 9, 0);
    for (int steps = 1; steps <= 4; steps++) Game.Ahead(Map.Instanse.FoodPrefab, steps);
    // Four pieces grow behind the head; right, down and left then bring it back onto the second.
    Game.Do("wait 0.5", "key RightArrow", "wait 0.1", "key DownArrow", "wait 0.1", "key LeftArrow", "wait 0.1");
    // Eating four foods grows the tail to at least five pieces.
    Assert.True(GameObject.FindGameObjectsWithTag("Tail").Length >= 5);
    Assert.True(Game.Head.GetComponent<Snake>().isDied);
  }

  [Fact]
  public void RunningIntoAFrameEndsTheGameAndEarnsAFifthOfTheScore()
  {
    Game.Play("PlayClassicGame", ("TOTALDIAMOND", 10), ("HighScore", 3));
    Game.Food.transform.position = new Vector3(3, 9, 0);
    // The score is set directly so that the jewel reward can be traced: 12 / 5 = 2.4 gives 2.
    DataManager.SCORE = 12;
    string screen = Game.Do("key LeftArrow", "wait 0.5");
    Assert.Contains("sound snakeDie", screen);
    // The death sound plays at once, but the game-over panel waits.
    Assert.DoesNotContain("panel GameOverPanel", screen);
    // The jewels are saved at the moment of death: the saved 10 plus 2 earned gives 12.
    Assert.Equal(12, PlayerPrefs.GetInt("TOTALDIAMOND"));
    // The score of 12 beats the saved high score of 3 and replaces it.
    Assert.Equal(12, PlayerPrefs.GetInt("HighScore"));
    screen = Game.Do("wait 2");
    Assert.Contains("panel GameOverPanel", screen);
    Assert.Contains("Score: 12", screen);
    Assert.Contains("HighScore: 12", screen);
    Assert.Contains("EarnedJewels: 2", screen);
    Assert.Contains("TotalJewels: 12", screen);
    Assert.Contains("ad: interstitial shown", screen);
    Assert.Contains("ad: banner shown", screen);
    // The rate button on the game-over panel opens the same store page as the menu's rate button.
    Assert.Contains("open https://play.google.com/store/apps/details?id=snake.classic.or.retro.king", Game.Do("RateGameButtonUI"));
  }

  [Fact]
  public void EndlessHasNoFramesAndTheSnakeComesBackInAtTheOppositeEdge()
  {
    Game.Play("PlayEndlessGame");
    Assert.Empty(GameObject.FindGameObjectsWithTag("Border"));
    // Up from y -6, past the top edge at 11.52, back in at -11.
    Game.Do("wait 2");
    Assert.Equal(-9, Game.Head.position.y);
    // Crossing the edge in endless mode wraps the head round instead of killing it.
    Assert.False(Game.Head.GetComponent<Snake>().isDied);
  }

  [Fact]
  public void PauseStopsTheSnakeUntilResume()
  {
    Game.Play("PlayClassicGame");
    string screen = Game.Do("PauseButtonUI");
    Assert.Contains("panel PausePanel", screen);
    Assert.Contains("ad: banner shown", screen);
    Vector3 paused = Game.Head.position;
    Game.Do("wait 1");
    // Game time stops while paused, so the head does not move during the second.
    Assert.Equal(paused.y, Game.Head.position.y);
    Assert.DoesNotContain("panel PausePanel", Game.Do("ResumeButtonUI", "wait 0.3"));
    Assert.True(Game.Head.position.y > paused.y);
  }

  [Fact]
  public void RetryReplaysTheSceneFromZeroAndHomeShowsTheMenu()
  {
    Game.Play("PlayClassicGame", ("TOTALDIAMOND", 40));
    Game.Food.transform.position = new Vector3(3, 9, 0);
    // A score of 9 earns 9 / 5 = 1.8, rounded down to 1 jewel, so the saved 40 become 41 on the
    // menu.
    DataManager.SCORE = 9;
    string screen = Game.Do("key LeftArrow", "wait 2.5", "RetryButtonUI");
    Assert.Contains("scene 1", screen);
    Assert.Contains("ScoreText: 0", screen);
    Assert.DoesNotContain("panel GameOverPanel", screen);
    // Retry reloads the scene with the score reset to zero.
    Assert.Equal(0, DataManager.SCORE);
    screen = Game.Do("PauseButtonUI", "HomeButtonUI");
    Assert.Contains("scene 0", screen);
    Assert.Contains("DiamondText: 41", screen);
  }
}
