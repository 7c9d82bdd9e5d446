// Stand-in for the Unity engine: objects, components, behaviours, coroutines and the host's frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;

    public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
    {
      // Rotation is ignored and child objects are not copied, unlike Unity, which clones the whole
      // hierarchy.
      GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = false };
      copy.components = original.components.Select(c => c.Clone(copy)).ToList();
      copy.transform = copy.GetComponent<Transform>();
      copy.transform.parent = null;
      copy.transform.position = position;
      copy.SetActive(true);
      return copy;
    }

    public static void Destroy (GameObject obj)
    {
      // Removal here is immediate, while Unity defers destruction to the end of the frame and
      // calls OnDestroy.
      obj.SetActive(false);
      Host.scene.Remove(obj);
    }

    public static T[] FindObjectsOfType<T> ()
    {
      return Host.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject (string name)
    {
      this.name = name;
      transform = AddComponent<Transform>();
      Host.scene.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T> () where T : Component, new()
    {
      T c = new T { gameObject = this };
      components.Add(c);
      if (c is MonoBehaviour b && activeInHierarchy) b.Enable(true);
      return c;
    }

    public T GetComponent<T> ()
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public void SetActive (bool value)
    {
      HashSet<GameObject> was = new HashSet<GameObject>(Host.scene.Where(o => o.activeInHierarchy));
      activeSelf = value;
      foreach (GameObject o in Host.scene.ToList())
      {
        if (was.Contains(o) == o.activeInHierarchy) continue;
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) b.Enable(!was.Contains(o));
      }
    }

    public static GameObject FindWithTag (string tag)
    {
      return Host.scene.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T> ()
    {
      return gameObject.GetComponent<T>();
    }

    internal virtual Component Clone (GameObject owner)
    {
      Component c = (Component)MemberwiseClone();
      c.gameObject = owner;
      return c;
    }
  }

  public class Transform : Component
  {
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    private Transform _parent;

    public Vector3 position
    {
      // World position is just the parent's position plus the local one, ignoring the parent's
      // rotation and scale, which Unity applies.
      get => _parent == null ? localPosition : _parent.position + localPosition;
      set => localPosition = _parent == null ? value : value - _parent.position;
    }

    public Transform parent
    {
      get => _parent;
      set
      {
        Vector3 world = position;
        _parent = value;
        position = world;
      }
    }
  }

  public class Coroutine
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal int frame;
    internal bool done;

    internal void Step ()
    {
      if (routine.Current is Coroutine inner && !inner.done) return;
      done |= !routine.MoveNext();
    }
  }

  public class MonoBehaviour : Component
  {
    private bool awoken;
    private bool started;

    public static void print (object message)
    {
      System.Console.WriteLine(message);
    }

    public Coroutine StartCoroutine (IEnumerator routine)
    {
      Coroutine c = new Coroutine { owner = this, routine = routine, frame = Host.frame };
      Host.routines.Add(c);
      c.Step();
      return c;
    }

    internal void Send (string message, params object[] args)
    {
      GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    internal void Enable (bool on)
    {
      if (on && !awoken)
      {
        awoken = true;
        Send("Awake");
      }
      Send(on ? "OnEnable" : "OnDisable");
      if (!on) Host.routines.ForEach(c => c.done |= c.owner == this);
    }

    internal void Run (string message)
    {
      if (!gameObject.activeInHierarchy) return;
      if (!started)
      {
        started = true;
        Send("Start");
      }
      Send(message);
    }
  }

  public static class Host
  {
    public static List<GameObject> scene = new List<GameObject>();
    internal static List<Coroutine> routines = new List<Coroutine>();
    internal static int frame;

    public static void Clear ()
    {
      scene.ToList().ForEach(Object.Destroy);
      routines.Clear();
    }

    public static void Frame ()
    {
      frame++;
      // Exactly one FixedUpdate and one physics step run per frame, and LateUpdate never runs.
      // Unity runs as many fixed steps as elapsed time needs.
      Run("FixedUpdate");
      Physics.Step();
      Run("Update");
      foreach (Coroutine c in routines.ToList())
      {
        if (!c.done && c.frame < frame) c.Step();
      }
      routines.RemoveAll(c => c.done);
      Input.EndFrame();
    }

    private static void Run (string message)
    {
      foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) b.Run(message);
    }
  }
}
