// Stand-in for the Unity engine, which can't be had here: its values, services and components, with
// only the members that the game and the host call, and Unity's documented behaviour for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
    /// <summary>Approximate, as in Unity.</summary>
    public static bool operator ==(Vector2 a, Vector2 b) => Math.Abs(a.x - b.x) < 1e-5f && Math.Abs(a.y - b.y) < 1e-5f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
      float dx = target.x - current.x, dy = target.y - current.y;
      float distance = (float)Math.Sqrt(dx * dx + dy * dy);
      if (distance <= maxDistanceDelta || distance == 0) return target;
      return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
    }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
  }

  public struct Quaternion
  {
    /// <summary>
    /// Identity here is the all-zero default struct, with no components at all, unlike Unity, where
    /// identity is (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity => new Quaternion();
  }

  public static class Mathf
  {
    public static float Abs(float f) => Math.Abs(f);
    public static int Abs(int value) => Math.Abs(value);
    /// <summary>
    /// With no values, Min throws InvalidOperationException here; Unity's Mathf.Min returns 0 for
    /// an empty array.
    /// </summary>
    public static float Min(params float[] values) => values.Min();
    public static float Ceil(float f) => (float)Math.Ceiling(f);
    public static float Floor(float f) => (float)Math.Floor(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
  }

  public static class Random
  {
    static System.Random generator = new System.Random();
    public static void InitState(int seed) => generator = new System.Random(seed);
    /// <summary>The maximum is excluded.</summary>
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
  }

  public static class Time
  {
    /// <summary>The frame's time, scaled by timeScale.</summary>
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
  }

  /// <summary>Kept in memory for the run.</summary>
  public static class PlayerPrefs
  {
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
  }

  public enum KeyCode { Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

  public static class Input
  {
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
  }

  public static class Application
  {
    public static event Action quitting;
    public static string persistentDataPath => Path.GetTempPath().TrimEnd('/');
    /// <summary>
    /// Prints the address instead of opening it, as Unity does.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("open " + url);
    /// <summary>
    /// Only raises quitting, and the program keeps running, unlike a Unity player, which exits.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
  }

  public static class ScreenCapture
  {
    /// <summary>
    /// Nothing is rendered, so the picture is a blank white 1x1 PNG; a bare file name is saved under
    /// persistentDataPath, as on a phone. Unity writes it at the end of the frame; this, at once.
    /// </summary>
    public static void CaptureScreenshot(string filename) =>
      File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename),
        Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Prints only the type name and message, without the stack trace that Unity logs.
    /// </summary>
    public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
  }

  public class TextAsset : Object
  {
    public string text { get; internal set; }
  }

  public static class Resources
  {
    /// <summary>Reads Resources/PATH.txt beside the program as a TextAsset; null when there is none.</summary>
    public static T Load<T>(string path) where T : Object
    {
      string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
      return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
    }
  }

  /// <summary>An HTTP GET; the standard http_proxy setting applies. A coroutine that yields it resumes when it is done.</summary>
  public class WWW : IDisposable
  {
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    readonly Task<string> request;
    public WWW(string url) => request = client.GetStringAsync(url);
    public bool isDone => request.IsCompleted;
    /// <summary>The body; empty when nothing answered.</summary>
    public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;
    /// <summary>Holds nothing past the request, so there is nothing to release.</summary>
    public void Dispose() { }
  }

  public static class JsonUtility
  {
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
  }

  /// <summary>Orthographic only.</summary>
  public class Camera : Behaviour
  {
    public float orthographicSize = 5, aspect = 1;

    /// <summary>The active camera tagged "MainCamera".</summary>
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    public Vector3 ViewportToWorldPoint(Vector3 p)
    {
      Vector3 c = transform.position;
      return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
    }

    /// <summary>Whether a unit cell at the point is in view.</summary>
    internal bool Sees(Vector3 p)
    {
      Vector3 c = transform.position;
      return Math.Abs(p.x - c.x) < orthographicSize * aspect + 0.5f && Math.Abs(p.y - c.y) < orthographicSize + 0.5f;
    }
  }

  public class AudioClip : Object { }

  /// <summary>A clip played on an unmuted source prints one line.</summary>
  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public bool mute, loop;
    public float volume = 1;
    public void Play() => Sound(clip);
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Sound(clip);
    /// <summary>
    /// Does nothing here, since a played clip only prints a line; loop and volume are ignored too.
    /// </summary>
    public void Stop() { }
    void Sound(AudioClip played)
    {
      if (!mute && played != null) Debug.Log("sound " + played.name);
    }
  }

  public class RuntimeAnimatorController : Object { }

  public class Animator : Behaviour
  {
    public RuntimeAnimatorController runtimeAnimatorController;
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    /// <summary>
    /// The trigger is dropped here, whereas Unity sets the trigger parameter on the animator.
    /// </summary>
    public void SetTrigger(string name) { }
  }

  public class Sprite : Object { }
  public class Material : Object { }

  public class Renderer : Component
  {
    public bool enabled = true;
    internal bool visible;
  }

  public class SpriteRenderer : Renderer
  {
    public Sprite sprite;
  }

  public class ParticleSystemRenderer : Renderer
  {
    public Material material;
  }

  public class ParticleSystem : Component
  {
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
  }

  public class Collider2D : Behaviour
  {
    internal virtual Vector2 Size => new Vector2(1, 1);

    /// <summary>Boxes that only touch at an edge do not overlap.</summary>
    internal bool Overlaps(Collider2D other)
    {
      Vector3 a = transform.position, b = other.transform.position;
      return Math.Abs(a.x - b.x) * 2 < Size.x + other.Size.x - 1e-3f && Math.Abs(a.y - b.y) * 2 < Size.y + other.Size.y - 1e-3f;
    }
  }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 Size => size;
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction();
}

namespace UnityEngine.UI
{
  using UnityEngine.Events;

  public class Text : Behaviour
  {
    public string text;
  }

  public class Image : Behaviour
  {
    public Sprite sprite;
  }

  public class Button : Behaviour
  {
    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
      readonly List<UnityAction> listeners = new List<UnityAction>();
      public void AddListener(UnityAction call) => listeners.Add(call);
      public void RemoveAllListeners() => listeners.Clear();
      public void Invoke() => listeners.ToList().ForEach(call => call());
    }
  }
}
