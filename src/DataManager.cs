/*
 * Holds static state that lives for the whole process and is shared between scenes and scripts:
 * the sound toggle, game mode flags, the selected snake, scores, diamonds, the ad priority, the
 * last map played, and store and share text. Helper methods turn a snake name into a skin index or
 * a price and pick a random map resource name. No value here is saved to disk, so every field
 * returns to its initializer when the app restarts.
 */
using UnityEngine;

public static class DataManager {

  public static bool CheckSoundPlay = true;

	public static int GameMode;
  /// <summary>
  /// Map uses this index into its animatorController, snakeTailSprite and explosionParticleMat
  /// arrays, so it must stay below their lengths. The default of 1 selects the second skin.
  /// </summary>
  public static int SnakeIndex = 1;
  /// <summary>
  /// Map.GenerateTiles writes this value as the midpoint of the first and last map rows.
  /// </summary>
  public static int YMapPos;
  public static int SCORE;
  public static int HIGHSCORE;  
  public static int HowManyDiamond;
  /// <summary>
  /// AdsManager uses this value as a modulo divisor when it decides whether to show an
  /// interstitial, and overwrites it with the server's value. With 5, about one call in five shows
  /// the ad.
  /// </summary>
  public static int AdsPriority = 5;

  /// <summary>
  /// Prices rise by 20 per snake, from 100 for SNAKE2 up to 260 for SNAKE10.
  /// </summary>
  private static int Snake2Cost = 100;
  private static int Snake3Cost = 120;
  private static int Snake4Cost = 140;
  private static int Snake5Cost = 160;
  private static int Snake6Cost = 180;
  private static int Snake7Cost = 200;
  private static int Snake8Cost = 220;
  private static int Snake9Cost = 240;
  private static int Snake10Cost = 260;

  public static bool IsArcadeMode;
  public static bool IfTimerOn;

  /// <summary>
  /// Map.GetMapFileText compares each new pick with this value, so the same map is not played twice
  /// in a row. It starts empty, so the first pick is always accepted.
  /// </summary>
  public static string LastMapFileName = string.Empty;

  #region For store page's URL
  public static string GameURL_ANDROID = "https://play.google.com/store/apps/details?id=snake.classic.or.retro.king";

  public static string MoreGameURL_ANDROID = "https://play.google.com/store/apps/developer?id=Example+Studio";

  public static string ShareGameMSG_ANDROID = "Play Classic Retro Snake! I Love Snake Classic so i would like to share with you. https://play.google.com/store/apps/details?id=snake.classic.or.retro.king";

  public static string UnlockSnakeMSG_ANDROID = "I just unlock new amazing Snake at Snake Classic Game https://play.google.com/store/apps/details?id=snake.classic.or.retro.king";

  public static string GameURL_IOS = "itms-apps://itunes.apple.com/app/id1363899160?mt=8&action=write-review";

  public static string MoreGameURL_IOS = "https://itunes.apple.com/us/developer/id0000000000?mt=8";

  public static string ShareGameMSG_IOS = "Play Classic Retro Snake! I Love Snake Classic so i would like to share with you.  https://itunes.apple.com/us/app/id1363899160?mt=8";

  public static string UnlockSnakeMSG_IOS = "I just unlock new amazing Snake at Snake Classic Game https://itunes.apple.com/us/app/id1363899160?mt=8";
  #endregion

  public static void SetSnakeIndex(string snakeName)
  {
    // Each name maps to a zero-based index, so "SNAKE3" gives 2. A name that matches no case
    // leaves SnakeIndex unchanged.
    switch(snakeName)
    {
      case "SNAKE1":
        SnakeIndex = 0;
        break;

      case "SNAKE2":
        SnakeIndex = 1;
        break;

      case "SNAKE3":
        SnakeIndex = 2;
        break;

      case "SNAKE4":
        SnakeIndex = 3;
        break;

       case "SNAKE5":
        SnakeIndex = 4;
        break;

       case "SNAKE6":
        SnakeIndex = 5;
        break;

       case "SNAKE7":
        SnakeIndex = 6;
        break;

       case "SNAKE8":
        SnakeIndex = 7;
        break;

       case "SNAKE9":
        SnakeIndex = 8;
        break;

       case "SNAKE10":
        SnakeIndex = 9;
        break;
      default:
        break;
    }
  }

  public static int GetSnakeCost(string snakeName)
  {
     // "SNAKE1" and any unknown name fall through to the default and cost 0.
     switch(snakeName)
    {
      case "SNAKE2":
        return Snake2Cost;        
      case "SNAKE3":
        return Snake3Cost;        
      case "SNAKE4":
        return Snake4Cost;        
       case "SNAKE5":
        return Snake5Cost;       
       case "SNAKE6":
        return Snake6Cost;        
       case "SNAKE7":
        return Snake7Cost;        
       case "SNAKE8":
        return Snake8Cost;
       case "SNAKE9":
        return Snake9Cost;
       case "SNAKE10":
        return Snake10Cost;
       default:
        return 0;
    }
  }

  public static string GetMapFileName()
  {
    // Random.Range with int arguments excludes its upper bound, so this gives 1 to 5 with equal
    // odds and never reaches the default branch.
    switch (Random.Range(1, 6))
    {
      case 1:
        return "Map1";
      case 2:
        return "Map2";
      case 3:
        return "Map3";
      case 4:
        return "Map4";
      case 5:
        return "Map5";
      default:
        return "Map1";
    }
  }

}
