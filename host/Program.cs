// The start: does Unity's part for the game in src/ and no more. It builds each scene's objects,
// runs frames, takes typed commands one a line and prints what the screen shows.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
  public static void Main()
  {
    bool quit = false;
    Application.quitting += () => quit = true;
    Boot();
    Console.WriteLine(Screen());
    string line;
    while (!quit && (line = Console.ReadLine()) != null)
    {
      if (line.Trim().Length == 0) continue;
      Command(line);
      Console.WriteLine(quit ? "quit" : Screen());
    }
  }

  /// <summary>Opens the game on the main menu.</summary>
  public static void Boot()
  {
    Engine.scenes = new Action[] { Scenes.Menu, Scenes.Game, Scenes.Game };
    SceneManager.LoadScene(0);
    Engine.Tick();
  }

  /// <summary>
  /// A button's name (the public method it calls, with arguments if it takes any), "key NAME",
  /// "drag N" or "wait S"; each but wait is followed by one frame.
  /// </summary>
  public static void Command(string line)
  {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words[0])
    {
      case "wait":
        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        return;
      case "key":
        Engine.Press(Enum.Parse<KeyCode>(words[1]));
        break;
      case "drag":
        // The carousel is dragged for one frame, let go, and left a second to settle.
        MainMenuController menu = MainMenuController.Instanse;
        menu.StartDrag();
        menu.panel.anchoredPosition += new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), 0);
        Engine.Tick();
        menu.EndDrag();
        Wait(1);
        return;
      default:
        Click(words);
        break;
    }
    Engine.Tick();
  }

  /// <summary>Frames at the pace of a player's, so that what runs outside the game, such as a web request, keeps up.</summary>
  static void Wait(float seconds)
  {
    var clock = Stopwatch.StartNew();
    for (int i = 1; i <= Math.Round(seconds / Engine.FrameTime); i++)
    {
      Engine.Tick();
      Thread.Sleep(Math.Max(0, (int)(i * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds)));
    }
  }

  static void Click(string[] words)
  {
    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[0]);
    if (button != null)
    {
      if (button.interactable) button.onClick.Invoke();
      else Console.WriteLine(words[0] + " is disabled");
      return;
    }
    // A button that passes an argument, such as SelectSnakeButton 2.
    foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => words.Length > 1))
    {
      MethodInfo method = script.GetType().GetMethod(words[0]);
      if (method == null) continue;
      method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray());
      return;
    }
    Console.WriteLine("no " + words[0] + " on the screen");
  }

  /// <summary>
  /// The scene, the active panels, texts, disabled buttons, button sprites and scaled-up skins; in a
  /// game, a grid of the camera's view, one character a unit cell: H the head, o the tail, * a
  /// burst piece, and the first letter of any other object's tag.
  /// </summary>
  public static string Screen()
  {
    var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
    foreach (Transform t in Object.FindObjectsOfType<Transform>())
    {
      GameObject g = t.gameObject;
      Button button = g.GetComponent<Button>();
      if (g.name.EndsWith("Panel") && button == null) screen.AppendLine("panel " + g.name);
      if (g.GetComponent<Text>() is Text text) screen.AppendLine(g.name + ": " + text.text);
      if (button != null && !button.interactable) screen.AppendLine(g.name + " disabled");
      if (button != null && g.GetComponent<Image>().sprite is Sprite sprite) screen.AppendLine(g.name + ": " + sprite.name);
      if (g.GetComponent<Animator>() is Animator animator && animator.GetBool("ScaleUp")) screen.AppendLine(g.name + " scaled up");
    }
    if (SceneManager.GetActiveScene().buildIndex > 0) Grid(screen);
    return screen.ToString();
  }

  static void Grid(StringBuilder screen)
  {
    Camera camera = Camera.main;
    Vector3 c = camera.transform.position;
    float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.aspect;
    int left = (int)Math.Ceiling(c.x - halfWidth), right = (int)Math.Floor(c.x + halfWidth);
    int top = (int)Math.Floor(c.y + halfHeight), bottom = (int)Math.Ceiling(c.y - halfHeight);
    var cells = new char[top - bottom + 1, right - left + 1];
    foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.tag != "Untagged"))
    {
      GameObject g = box.gameObject;
      char mark = g.name == "Head" ? 'H' : g.tag == "Tail" ? 'o' : g.tag[0];
      if (g.GetComponentInChildren<ParticleSystem>()?.isPlaying == true) mark = '*';
      Vector3 p = box.transform.position;
      for (int y = bottom; y <= top; y++)
        for (int x = left; x <= right; x++)
          if (Math.Abs(x - p.x) <= box.size.x / 2 && Math.Abs(y - p.y) <= box.size.y / 2) cells[top - y, x - left] = mark;
    }
    for (int row = 0; row <= top - bottom; row++)
    {
      for (int column = 0; column <= right - left; column++) screen.Append(cells[row, column] == 0 ? '.' : cells[row, column]);
      screen.AppendLine();
    }
  }
}
