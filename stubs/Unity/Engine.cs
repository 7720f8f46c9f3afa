// Stand-in for the Unity engine, which can't be had here: its objects, components, scenes and the
// frame loop of a Unity player, with Unity's documented behaviour for what the game calls. It
// renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    string objectName;
    internal bool destroyed;

    public virtual string name { get => objectName; set => objectName = value; }
    internal virtual bool Dead => destroyed;

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
      bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
      return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>Copies the object with its children and components, names it "(Clone)" and wakes it.</summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var copies = new Dictionary<Object, Object>();
      GameObject source = original as GameObject ?? (original as Component).gameObject;
      GameObject copy = Engine.Copy(source, null, copies);
      foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
        foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
          object value = field.GetValue(pair.Key);
          // Only public fields are copied, so private fields marked SerializeField keep their
          // defaults; Unity copies those too. A reference into the copied object is pointed at the
          // matching copy.
          field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object inCopy) ? inCopy : value);
        }
      copy.name = source.name + "(Clone)";
      copy.transform.position = position;
      Engine.Wake(copy);
      return (T)copies[original];
    }

    /// <summary>
    /// This destroys at once and accepts only a GameObject. Unity delays destruction to the end of
    /// the frame and can also remove a single component.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    /// <summary>The components of type T on active objects, in the order the objects were made.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
      Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    internal bool activeSelf = true, kept;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name, params Type[] components)
    {
      this.name = name;
      AddComponent(typeof(Transform));
      foreach (Type type in components) AddComponent(type);
      Engine.all.Add(this);
    }

    public Transform transform { get; private set; }
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// This only sets the flag. Unity calls OnEnable or OnDisable right away, while here Awake and
    /// Start wait for the next Tick.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() =>
      GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf)
        .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>A Transform of another kind, such as RectTransform, takes the place of the Transform.</summary>
    public Component AddComponent(Type type)
    {
      var component = (Component)Activator.CreateInstance(type);
      component.gameObject = this;
      if (component is Transform t)
      {
        components.Remove(transform);
        transform = t;
      }
      components.Add(component);
      return component;
    }

    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal override bool Dead => destroyed || gameObject.destroyed;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool awoken, started;

    /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

    public static void print(object message) => Debug.Log(message);
  }

  /// <summary>Positions only: no rotation, and a parent's scale does not carry to its children.</summary>
  public class Transform : Component
  {
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 position
    {
      get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
      set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    /// <summary>Setting the parent keeps the world position.</summary>
    public Transform parent
    {
      get => parentTransform;
      set
      {
        Vector3 world = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
        position = world;
      }
    }

    public Transform GetChild(int index) => children[index];
  }

  public class RectTransform : Transform
  {
    public Vector2 anchoredPosition
    {
      get => localPosition;
      set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
  }

  public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
  public class SpaceAttribute : Attribute { }
  public class HideInInspectorAttribute : Attribute { }

  /// <summary>
  /// The player: loads the scenes of the build, runs frames and sends the scripts their messages.
  /// A frame: a pending scene load; Start for what has not started; Update; coroutines; trigger
  /// overlaps; LateUpdate; OnBecameInvisible; then the keys of the frame are released.
  /// </summary>
  public static class Engine
  {
    public const float FrameTime = 1 / 60f;
    /// <summary>The build's scenes by build index: each makes its objects and sets their fields.</summary>
    public static Action[] scenes;

    internal class Routine
    {
      internal MonoBehaviour owner;
      internal IEnumerator body;
      internal double until;
      internal int frame;
    }

    internal static readonly List<GameObject> all = new List<GameObject>();
    internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static int sceneIndex, pendingScene = -1;
    static readonly List<Routine> routines = new List<Routine>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static double time;
    static int frame;

    internal static IEnumerable<GameObject> Live() => all.Where(g => g.activeInHierarchy);

    /// <summary>Holds the key down for the next frame.</summary>
    public static void Press(KeyCode key) => keys.Add(key);

    /// <summary>A new start of the player: no objects, saved values or running time.</summary>
    public static void Reset()
    {
      foreach (GameObject g in all.ToArray()) Destroy(g);
      routines.Clear();
      touching.Clear();
      keys.Clear();
      PlayerPrefs.DeleteAll();
      Time.timeScale = 1;
      pendingScene = -1;
      GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
    }

    public static void Tick()
    {
      if (pendingScene >= 0) Load();
      frame++;
      Time.deltaTime = FrameTime * Time.timeScale;
      time += Time.deltaTime;

      foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
      {
        Awake(b);
        b.started = true;
        Send(b, "Start");
      }
      foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
      foreach (Routine r in routines.ToArray())
      {
        // A routine whose object is inactive waits and resumes once the object is active again.
        // Unity stops such coroutines when the object is deactivated.
        if (r.owner.Dead) routines.Remove(r);
        else if (r.frame < frame && r.owner.gameObject.activeInHierarchy &&
                 (r.body.Current is WWW www ? www.isDone : time + 1e-6 >= r.until))
          Resume(r);
      }
      Triggers();
      foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "LateUpdate");
      Visibility();
      keys.Clear();
    }

    static IEnumerable<MonoBehaviour> Behaviours() =>
      Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.Dead && b.gameObject.activeInHierarchy);

    static void Load()
    {
      sceneIndex = pendingScene;
      pendingScene = -1;
      foreach (GameObject g in all.ToArray())
        if (g.transform.parent == null && !g.kept) Destroy(g);
      int first = all.Count;
      scenes[sceneIndex]();
      foreach (GameObject g in all.Skip(first).ToArray()) Wake(g);
    }

    internal static void Wake(GameObject root)
    {
      if (!root.activeInHierarchy) return;
      foreach (MonoBehaviour b in root.components.OfType<MonoBehaviour>().ToArray()) Awake(b);
      foreach (Transform child in root.transform.children.ToArray()) Wake(child.gameObject);
    }

    static void Awake(MonoBehaviour b)
    {
      if (b.awoken || b.Dead) return;
      b.awoken = true;
      Send(b, "Awake");
    }

    internal static void Destroy(GameObject g)
    {
      if (g.destroyed) return;
      g.destroyed = true;
      all.Remove(g);
      foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
      g.transform.parent?.children.Remove(g.transform);
    }

    internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
    {
      var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
      copies[source] = copy;
      copies[source.transform] = copy.transform;
      copy.transform.parent = parent;
      copy.transform.localPosition = source.transform.localPosition;
      copy.transform.localScale = source.transform.localScale;
      foreach (Component c in source.components.Where(c => !(c is Transform)))
        copies[c] = copy.AddComponent(c.GetType());
      foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, copies);
      return copy;
    }

    /// <summary>A message goes to each script that has a method of its name; what it throws is logged.</summary>
    static void Send(MonoBehaviour target, string message, params object[] args)
    {
      if (target.Dead) return;
      Type type = target.GetType();
      if (!methods.TryGetValue((type, message), out MethodInfo method))
        methods[(type, message)] = method =
          type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      try
      {
        method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
      }
      catch (TargetInvocationException e)
      {
        Debug.LogException(e.InnerException);
      }
    }

    internal static void Resume(Routine r)
    {
      routines.Remove(r);
      try
      {
        if (!r.body.MoveNext()) return;
      }
      catch (Exception e)
      {
        Debug.LogException(e);
        return;
      }
      r.frame = frame;
      r.until = r.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
      routines.Add(r);
    }

    /// <summary>OnTriggerEnter2D goes to both objects when their boxes begin to overlap.</summary>
    static void Triggers()
    {
      // Any two overlapping boxes trigger. Unity needs a Rigidbody2D and a trigger collider, and
      // it also sends exit and stay messages, which this stub never sends.
      Collider2D[] boxes = Object.FindObjectsOfType<Collider2D>();
      var now = new HashSet<(Collider2D, Collider2D)>();
      for (int i = 0; i < boxes.Length; i++)
        for (int j = i + 1; j < boxes.Length; j++)
        {
          Collider2D a = boxes[i], b = boxes[j];
          if (a.Dead || b.Dead || !a.Overlaps(b) || Related(a.transform, b.transform) || Related(b.transform, a.transform)) continue;
          now.Add((a, b));
          if (touching.Contains((a, b))) continue;
          foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", b);
          foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", a);
        }
      touching = now;
    }

    static bool Related(Transform parent, Transform child) =>
      child.parent != null && (child.parent == parent || Related(parent, child.parent));

    /// <summary>OnBecameInvisible goes to an object whose renderer leaves the main camera's view.</summary>
    static void Visibility()
    {
      Camera camera = Camera.main;
      if (camera == null) return;
      foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
      {
        // Only the object's position point is tested, and only against the main camera. Unity uses
        // the renderer's bounds and every camera.
        bool seen = camera.Sees(r.transform.position);
        if (r.visible && !seen)
          foreach (MonoBehaviour m in r.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnBecameInvisible");
        r.visible = seen;
      }
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public int buildIndex { get; internal set; }
  }

  public static class SceneManager
  {
    /// <summary>The scene loads at the start of the next frame.</summary>
    public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

    public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
  }
}
