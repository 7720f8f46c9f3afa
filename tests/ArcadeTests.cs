/*
 * Tests arcade mode from the menu through map building, camera following, pick-ups and death. Each
 * test starts fresh through Game, with random state seeded to 1. The map file's letters are
 * counted and compared with the tagged objects that the map builder placed. Timed waits then
 * advance the game so that the head meets the placed objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArcadeTests
{
  /// <summary>
  /// Counts tagged objects whose name begins with the prefix; an empty prefix matches every object
  /// with that tag.
  /// </summary>
  static int Count(string tag, string name) =>
    GameObject.FindGameObjectsWithTag(tag).Count(g => g.name.StartsWith(name));

  [Fact]
  public void ArcadeBuildsAnotherMapThanTheLastWithTheHeadOnItsP()
  {
    Game.Start();
    // Saving Map3 as the last map makes the next arcade start pick a different one, which is why
    // the pattern below leaves out 3.
    DataManager.LastMapFileName = "Map3";
    Assert.Contains("scene 2", Game.Do("PlayArcadeGame", "PlayAndUnlockBTN"));
    string map = DataManager.LastMapFileName;
    Assert.Matches("^Map[1245]$", map);
    // The map text is read from the Resources folder under the working directory, the same file
    // the game loaded.
    string text = File.ReadAllText(Path.Combine("Resources", map + ".txt"));
    Assert.Equal(new Vector3(-6, -20, 0), Game.Head.position);
    // Each map letter maps to one kind of object: O to tiles, L and R to side covers, C to centre
    // covers (none on Map1), F to food and S to one of the three specials.
    Assert.Equal(text.Count(c => c == 'O'), Count("Border", "Tile"));
    Assert.Equal(text.Count(c => c == 'L' || c == 'R'), Count("Border", "LeftCover") + Count("Border", "RightCover"));
    Assert.Equal(map == "Map1" ? 0 : text.Count(c => c == 'C'), Count("Border", "CentreCover"));
    Assert.Equal(text.Count(c => c == 'F'), Count("Food", "Food"));
    Assert.Equal(text.Count(c => c == 'S'), Count("Magnet", "") + Count("Timer", "") + Count("Diamond", ""));
    // Side covers next to each other never repeat.
    string[] left = GameObject.FindGameObjectsWithTag("Border").Where(g => g.name.StartsWith("LeftCover"))
      .OrderBy(g => g.transform.position.y).Select(g => g.name).ToArray();
    // Zip pairs each cover name with the name just below it in y order, so each neighbouring pair
    // must differ.
    Assert.All(left.Skip(1).Zip(left), pair => Assert.NotEqual(pair.First, pair.Second));
  }

  [Fact]
  public void TheCameraFollowsTheHeadAndTilesLeftBelowAreRemoved()
  {
    Game.Play("PlayArcadeGame");
    // The cast to Vector2 uses the approximate equality, so a tile position with a tiny float
    // error still matches the first-row cell.
    GameObject firstRowTile = GameObject.FindGameObjectsWithTag("Border").Single(g => (Vector2)g.transform.position == new Vector2(-7, -20));
    Game.Do("wait 2.5");
    Vector3 camera = Camera.main.transform.position;
    // The camera stays between three units below the head and the head itself, and keeps z at -10.
    Assert.InRange(camera.y, Game.Head.position.y - 3, Game.Head.position.y);
    Assert.Equal(-10, camera.z);
    Assert.True(firstRowTile == null);
    // Covers have no TileDestroyer, so the first row's stay.
    Assert.Equal(2, GameObject.FindGameObjectsWithTag("Border").Count(g => g.transform.position.y == -20));
  }

  [Fact]
  public void AMagnetPullsFoodADiamondAddsAJewelAndATimerSlowsTheSnake()
  {
    // Three jewels are saved first, so the diamond's one extra jewel gives 4.
    Game.Play("PlayArcadeGame", ("TOTALDIAMOND", 3));
    // Magnet, diamond and timer are placed 1, 2 and 4 cells straight ahead of the head, all on its
    // path.
    Game.Ahead(Map.Instanse.MagnetPrefab, 1);
    Game.Ahead(Map.Instanse.DiamondPrefab, 2);
    Game.Ahead(Map.Instanse.TimerPrefab, 4);
    string printed = Game.Do("wait 0.45");
    Assert.True(MagneticAttractor.Instanse.isAttract);
    Assert.Equal(Game.Head, MagneticAttractor.Instanse.snakeHead);
    Assert.Equal(4, PlayerPrefs.GetInt("TOTALDIAMOND"));
    Assert.Contains("sound clockSound", printed);
    Assert.True(DataManager.IfTimerOn);
    float y = Game.Head.position.y;
    Game.Do("wait 1");
    // With the timer on, the head climbs only 4 to 6 cells in one second.
    Assert.InRange(Game.Head.position.y - y, 4, 6);
    // After four more seconds the timer power ends, plays its sound and turns the flag off.
    Assert.Contains("sound powerComplate", Game.Do("wait 4"));
    Assert.False(DataManager.IfTimerOn);
  }

  [Fact]
  public void RunningIntoATileEndsTheGameAndEarnsTheScore()
  {
    Game.Play("PlayArcadeGame", ("TOTALDIAMOND", 10));
    DataManager.SCORE = 7;
    // Turning left from the start runs the head into a tile within 2.5 seconds.
    string screen = Game.Do("key LeftArrow", "wait 2.5");
    Assert.Contains("panel GameOverPanel", screen);
    // Arcade earns the whole score, so 7 points add 7 jewels to the saved 10, giving 17.
    Assert.Contains("EarnedJewels: 7", screen);
    Assert.Contains("TotalJewels: 17", screen);
    Assert.Equal(17, PlayerPrefs.GetInt("TOTALDIAMOND"));
  }
}
