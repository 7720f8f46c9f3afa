// The host's scenes: each makes the objects, components and field values that the scene holds in
// the game's build, with blank placeholders for its art. Prefabs wait under an inactive object.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
  /// <summary>Scene 0: the main menu.</summary>
  public static void Menu()
  {
    // Scene 0 is the first scene Boot loads. Each object built here is a root or sits under one,
    // so the next scene load destroys it unless the game marks it with DontDestroyOnLoad. The
    // engine runs Awake only after this method returns, so every field set here is already in
    // place when the scripts wake.
    var audio = Make("AudioManager").AddComponent<AudioManager>();
    audio.backgroundSource = Make("BackgroundSource", audio.transform).AddComponent<AudioSource>();
    audio.shotSource = Make("ShotSource", audio.transform).AddComponent<AudioSource>();
    audio.bgMusic = new AudioClip { name = "bgMusic" };
    audio.blastBomb = new AudioClip { name = "blastBomb" };
    audio.buttonClick = new AudioClip { name = "buttonClick" };
    audio.Eat = new AudioClip { name = "Eat" };
    audio.clockSound = new AudioClip { name = "clockSound" };
    audio.powerComplate = new AudioClip { name = "powerComplate" };
    audio.snakeDie = new AudioClip { name = "snakeDie" };

    // The three ad IDs are fixed non-empty strings, set before AdsManager wakes.
    var ads = Make("AdsManager").AddComponent<AdsManager>();
    ads.AndroidBannerID = "banner";
    ads.AndroidInterstitalID = "interstitial";
    ads.AndroidRewardVideoID = "rewarded video";
    Make("SocialShare").AddComponent<SocialShareScript>();

    // DiamondText starts at "0" and carries the Animator that the controller keeps as
    // MoreDiamondTextAnimator.
    var menu = Make("MainMenuController").AddComponent<MainMenuController>();
    Transform canvas = Make("Canvas").transform;
    menu.DiamondText = Label("DiamondText", canvas, "0");
    menu.MoreDiamondTextAnimator = menu.DiamondText.gameObject.AddComponent<Animator>();

    menu.MainMenuPanel = Make("MainMenuPanel", canvas);
    Transform main = menu.MainMenuPanel.transform;
    // Each button is named after the controller method it calls, because Host.Click finds a button
    // by the first word typed. Typing PlayArcadeGame therefore runs menu.PlayArcadeGame.
    Press("PlayArcadeGame", main, menu.PlayArcadeGame);
    Press("PlayClassicGame", main, menu.PlayClassicGame);
    Press("PlayEndlessGame", main, menu.PlayEndlessGame);
    // The controller gets the sound button and both sprites. Host.Screen prints a button's sprite
    // by its name, so soundOn or soundOff shows once one is set.
    menu.soundButtonUI = Press("SoundBTN", main, menu.SoundBTN);
    menu.soundOn = new Sprite { name = "soundOn" };
    menu.soundOff = new Sprite { name = "soundOff" };
    Press("RateGameBTN", main, menu.RateGameBTN);
    Press("ShareGameBTN", main, menu.ShareGameBTN);
    Press("MoreGameBTN", main, menu.MoreGameBTN);

    menu.SelectSnakePanel = Make("SelectSnakePanel", canvas);
    Transform select = menu.SelectSnakePanel.transform;
    // Passing RectTransform replaces the object's plain Transform. The host's drag command moves
    // this carousel through anchoredPosition.
    menu.panel = Make("Carousel", select, typeof(RectTransform)).GetComponent<RectTransform>();
    // The ten skins sit 150 units apart on x: SNAKE1 at 0, SNAKE2 at 150, through SNAKE10 at 1350.
    // A drag of -150 therefore shifts the carousel by exactly one skin. They are Images with
    // Animators, not Buttons, so a skin is chosen through a method that takes an argument rather
    // than by its name.
    menu.btn = Enumerable.Range(0, 10).Select(i =>
    {
      GameObject skin = Make("SNAKE" + (i + 1), menu.panel, typeof(RectTransform), typeof(Animator));
      skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * i, 0);
      return skin.AddComponent<Image>();
    }).ToArray();
    // Center hangs under the panel, not under the carousel, so it stays still while the carousel
    // moves.
    menu.center = Make("Center", select, typeof(RectTransform)).GetComponent<RectTransform>();
    // Made with no action, so invoking it from the host does nothing until another script adds a
    // listener.
    menu.PlayAndUnlockBTN = Press("PlayAndUnlockBTN", select);
    menu.PlayBtnObject = Make("PlayBtn", menu.PlayAndUnlockBTN.transform);
    Label("PlayText", menu.PlayBtnObject.transform, "Play");
    menu.UnlockBtnObject = Make("UnlockBtn", menu.PlayAndUnlockBTN.transform);
    Label("UnlockCost", menu.UnlockBtnObject.transform, "");
    menu.BackBtn = Press("BackToMainPanelBtn", select, menu.BackToMainPanelBtn);
    menu.WatchVideoBtn = Press("ShowVideoRewarded", select, menu.ShowVideoRewarded);

    // Inactive objects and their children are left out of Live(). Host.Screen and Host.Click see
    // neither this panel nor its close button until it is activated.
    menu.MoreDiamondPanel = Make("MoreDiamondPanel", select);
    menu.MoreDiamondPanel.SetActive(false);
    menu.MoreDiamondCalculationText = Label("MoreDiamondCalculationText", menu.MoreDiamondPanel.transform, "");
    Press("CloseMoreDiamondPanel", menu.MoreDiamondPanel.transform, menu.CloseMoreDiamondPanel);
    menu.VideoAdsTimePanel = Make("VideoAdsTimePanel", select);
    menu.VideoAdsTimePanel.SetActive(false);
    menu.VideoAdsTimeText = Label("VideoAdsTimeText", menu.VideoAdsTimePanel.transform, "");
    Press("CloseVideoAdsTimePanel", menu.VideoAdsTimePanel.transform, menu.CloseVideoAdsTimePanel);

    menu.ExitGamePanel = Make("ExitGamePanel", canvas);
    Press("YesExitGameBTN", menu.ExitGamePanel.transform, menu.YesExitGameBTN);
    Press("NoExitGameBTN", menu.ExitGamePanel.transform, menu.NoExitGameBTN);
  }

  /// <summary>Scene 1, classic and endless, and scene 2, arcade.</summary>
  public static void Game()
  {
    // Boot maps build indexes 1 and 2 to this same method, so the active index is the only thing
    // that tells arcade apart.
    bool arcade = SceneManager.GetActiveScene().buildIndex == 2;
    // The MainCamera tag is what Camera.main looks for. Both Host.Grid and the engine's visibility
    // check use that camera.
    GameObject cameraObject = Make("Main Camera", null, typeof(Camera));
    cameraObject.tag = "MainCamera";
    cameraObject.transform.position = new Vector3(0, 0, -10);
    var camera = cameraObject.GetComponent<Camera>();
    // The view is 24 units high and 24 × 9/16 = 13.5 wide. Host.Grid turns this into x from -6 to
    // 6 and y from -12 to 12, which gives 13 columns and 25 rows.
    camera.orthographicSize = 12;
    camera.aspect = 9 / 16f;
    if (arcade) cameraObject.AddComponent<SmoothFollow2D>();
    // Templates sit under this inactive root, so they get no Start or Update, no triggers and no
    // grid cell. A clone is made with no parent and copies the template's own active flag, which
    // is true, so clones are live.
    GameObject prefabs = Make("Prefabs");
    prefabs.SetActive(false);

    Transform canvas = Make("Canvas").transform;
    var game = Make("GameManager").AddComponent<GameManager>();
    game.currantScoreText = Label("ScoreText", canvas, "0");
    Press("PauseButtonUI", canvas, game.PauseButtonUI);
    game.PausePanel = Make("PausePanel", canvas);
    Press("ResumeButtonUI", game.PausePanel.transform, game.ResumeButtonUI);
    // The pause panel and the game-over panel each have a HomeButtonUI. Both call the same method,
    // so it does not matter which one Host.Click finds first.
    Press("HomeButtonUI", game.PausePanel.transform, game.HomeButtonUI);
    game.GameOverPanel = Make("GameOverPanel", canvas);
    Transform over = game.GameOverPanel.transform;
    game.currantScoreGO = Label("Score", over, "");
    game.highScoreGO = Label("HighScore", over, "");
    game.earnDiamondGO = Label("EarnedJewels", over, "");
    game.totalDiamondGO = Label("TotalJewels", over, "");
    Press("HomeButtonUI", over, game.HomeButtonUI);
    Press("RetryButtonUI", over, game.RetryButtonUI);
    Press("ShareButtonUI", over, game.ShareButtonUI);
    Press("RateGameButtonUI", over, game.RateGameButtonUI);
    Press("MoreGameButtonUI", over, game.MoreGameButtonUI);

    // Each frame's box is as long as its side of the screen.
    float width = 2 * camera.orthographicSize * camera.aspect, height = 2 * camera.orthographicSize;
    game.frame_container = Make("Frames").transform;
    // From the sizes above, the top and bottom frames are 13.5 × 1 and the side frames are 1 × 24,
    // all tagged Border.
    game.top_frame = Piece("TopFrame", prefabs, "Border", new Vector2(width, 1)).transform;
    game.bottom_frame = Piece("BottomFrame", prefabs, "Border", new Vector2(width, 1)).transform;
    game.left_frame = Piece("LeftFrame", prefabs, "Border", new Vector2(1, height)).transform;
    game.right_frame = Piece("RightFrame", prefabs, "Border", new Vector2(1, height)).transform;

    var map = Make("Map").AddComponent<Map>();
    map.gameManager = game.gameObject;
    // The head has its own box tagged Tail, and a Checker child with a second box. The engine
    // skips overlaps between a parent and its child, so the Checker never triggers against its own
    // head. Host.Grid draws '*' over a piece whose child ParticleSystem is playing.
    map.SnakeHeadPrefab = Piece("SnakeHead", prefabs, "Tail", typeof(Snake), typeof(Animator));
    Make("Checker", map.SnakeHeadPrefab.transform, typeof(Checker), typeof(BoxCollider2D));
    Make("Explosion", map.SnakeHeadPrefab.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
    map.SnakeTailPrefab = Piece("SnakeTail", prefabs, "Tail", typeof(SpriteRenderer));
    Make("Explosion", map.SnakeTailPrefab.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
    map.FoodPrefab = Piece("Food", prefabs, "Food", typeof(SpriteRenderer), typeof(MagneticAttractor));
    // Ten of each, the same count as the menu's ten carousel skins, named Skin1 to Skin10.
    map.animatorController = Enumerable.Range(1, 10).Select(i => new RuntimeAnimatorController { name = "Skin" + i }).ToArray();
    map.snakeTailSprite = Enumerable.Range(1, 10).Select(i => new Sprite { name = "Skin" + i }).ToArray();
    map.explosionParticleMat = Enumerable.Range(1, 10).Select(i => new Material { name = "Skin" + i }).ToArray();
    // Classic and endless stop here. Tiles, power-ups and covers exist only in arcade.
    if (!arcade) return;

    // The tags match the cases in Snake.OnTriggerEnter2D. On the grid, Host.Grid marks these
    // pieces B, M, T and D, and Food shows as F.
    map.TilePrefab = Piece("Tile", prefabs, "Border", typeof(SpriteRenderer), typeof(TileDestroyer));
    map.MagnetPrefab = Piece("Magnet", prefabs, "Magnet", typeof(SpriteRenderer));
    map.TimerPrefab = Piece("Timer", prefabs, "Timer", typeof(SpriteRenderer));
    map.DiamondPrefab = Piece("Diamond", prefabs, "Diamond", typeof(SpriteRenderer));
    GameObject[] left = { Cover("LeftCoverA", prefabs), Cover("LeftCoverB", prefabs) };
    GameObject[] right = { Cover("RightCoverA", prefabs), Cover("RightCoverB", prefabs) };
    GameObject[] centre = { Cover("CentreCover", prefabs) };
    // All five maps share one pair of left covers, one pair of right covers and a single centre
    // cover. Map1 has no centre cover.
    map.Map1LeftCover = map.Map2LeftCover = map.Map3LeftCover = map.Map4LeftCover = map.Map5LeftCover = left;
    map.Map1RightCover = map.Map2RightCover = map.Map3RightCover = map.Map4RightCover = map.Map5RightCover = right;
    map.Map2CenterCover = map.Map3CenterCover = map.Map4CenterCover = map.Map5CenterCover = centre;
  }

  static GameObject Make(string name, Transform parent = null, params System.Type[] components)
  {
    // Components passed here are added in order after the Transform, and a RectTransform replaces
    // it.
    var g = new GameObject(name, components);
    g.transform.parent = parent;
    return g;
  }

  static Text Label(string name, Transform parent, string text)
  {
    var label = Make(name, parent).AddComponent<Text>();
    label.text = text;
    return label;
  }

  static Button Press(string name, Transform parent, UnityAction onClick = null)
  {
    // Every button gets an Image, because Host.Screen reads Image.sprite on each button it lists.
    var button = Make(name, parent, typeof(Image)).AddComponent<Button>();
    if (onClick != null) button.onClick.AddListener(onClick);
    return button;
  }

  /// <summary>A prefab with a box.</summary>
  static GameObject Piece(string name, GameObject prefabs, string tag, params System.Type[] components) =>
    Piece(name, prefabs, tag, new Vector2(1, 1), components);

  /// <summary>
  /// The default size is 1 × 1, one unit cell, which matches one character in Host.Grid.
  /// </summary>
  static GameObject Piece(string name, GameObject prefabs, string tag, Vector2 size, params System.Type[] components)
  {
    GameObject piece = Make(name, prefabs.transform, components);
    piece.tag = tag;
    piece.AddComponent<BoxCollider2D>().size = size;
    return piece;
  }

  static GameObject Cover(string name, GameObject prefabs) => Piece(name, prefabs, "Border", typeof(SpriteRenderer));
}
