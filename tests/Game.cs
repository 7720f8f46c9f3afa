using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the host, as a player types commands, from a fresh start.</summary>
static class Game
{
  /// <summary>The ads web service is reached through this, so that no test sends a request off this machine.</summary>
  public static readonly Uri Proxy = new Uri(Environment.GetEnvironmentVariable("http_proxy") ?? "http://127.0.0.1:8085");

  static Game() => Environment.SetEnvironmentVariable("http_proxy", Proxy.ToString());

  /// <summary>A new start of the game on the menu, with these values saved; returns what it printed.</summary>
  public static string Start(params (string key, int value)[] saved)
  {
    Engine.Reset();
    // The same food and maps each run.
    UnityEngine.Random.InitState(1);
    AudioManager.Instanse = null;
    AdsManager.Instanse = null;
    DataManager.AdsPriority = 5;
    DataManager.LastMapFileName = string.Empty;
    foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
    return Printed(Host.Boot);
  }

  /// <summary>Chooses the mode on the menu and plays the first skin.</summary>
  public static string Play(string modeButton, params (string key, int value)[] saved)
  {
    Start(saved);
    Do(modeButton);
    return Do("PlayAndUnlockBTN");
  }

  /// <summary>Runs the commands; returns what they printed and the screen after the last.</summary>
  public static string Do(params string[] commands) =>
    Printed(() => Array.ForEach(commands, Host.Command));

  static string Printed(Action action)
  {
    TextWriter console = Console.Out;
    var printed = new StringWriter();
    Console.SetOut(printed);
    try
    {
      action();
      printed.Write(Host.Screen());
    }
    finally
    {
      Console.SetOut(console);
    }
    return printed.ToString();
  }

  public static Transform Head => GameObject.Find("Head").transform;

  public static GameObject Food => GameObject.FindGameObjectsWithTag("Food").First();

  /// <summary>Puts a copy of the prefab in the cell that lies this many steps above the head.</summary>
  public static GameObject Ahead(GameObject prefab, int steps) =>
    UnityEngine.Object.Instantiate(prefab, Head.position + new Vector3(0, steps, 0), Quaternion.identity);
}
