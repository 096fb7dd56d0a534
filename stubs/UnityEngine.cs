// Stand-in for the Unity engine (UnityEngine): the members that src/ calls, and the player loop
// (Engine) that the host in example/ and the tests drive. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Here a destroyed object still tests true, since only null is checked; in Unity it tests
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Removal takes effect at once in this stub, while Unity destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Component c) c.gameObject.components.Remove(c);
            else if (o is GameObject g) {
                Engine.objects.Remove(g);
                foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable and OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            return transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(t => t != null);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method, private ones too, on each of the object's MonoBehaviours.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method no script has is skipped silently, as Engine.Call ignores it; Unity's
            // SendMessage logs an error by default when there is no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>No parent offsets: local and world values are the same.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position, eulerAngles;
        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Vector3 forward {
            get {
                double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct RaycastHit { public Vector3 point; }
    public class Collider : Component { }
    public class CapsuleCollider : Collider { }
    public class Texture : Object { }
    /// <summary>
    /// The seconds are ignored here; in Unity a coroutine that yields this waits that long.
    /// </summary>
    public class WaitForSeconds { public WaitForSeconds(float seconds) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame is a fixed 0.02 s times timeScale here, where Unity measures the real frame.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
        public static float time { get; internal set; }
    }

    public static class AudioListener { public static bool pause; }
    public enum ScreenOrientation { LandscapeLeft }
    public static class Screen { public static ScreenOrientation orientation; }
    public enum KeyCode { Escape }

    /// <summary>The host puts the keys that are down in keys.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class Application
    {
        public static int loadedLevel => Engine.scenes.FindIndex(s => s.name == Engine.scene);
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void LoadLevel(int index) => Engine.pending = Engine.scenes[index].name;
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return Engine.loading = new AsyncOperation(); }
        /// <summary>
        /// Only sets Engine.quit here; Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>
    /// The player loop, which the scripts never call: the host registers the scenes in build
    /// order, loads one and steps frames of 0.02 s.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static string scene;
        /// <summary>How many scenes have been loaded, for the host.</summary>
        public static int loads;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour b, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static string pending;
        internal static AsyncOperation loading;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Load(string name)
        {
            objects.Clear();
            invokes.Clear();
            pending = null;
            scene = name;
            loads++;
            scenes.First(s => s.name == name).build();
            if (loading != null) { loading.progress = 1; loading.isDone = true; loading = null; }
        }

        public static void Step()
        {
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in live.Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live.Where(b => b.started)) {
                if (b.enabled && b.gameObject.activeInHierarchy && Attached(b)) Call(b, "Update");
            }
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList()) {
                invokes.Remove(i);
                if (Attached(i.b)) Call(i.b, i.method);
            }
            if (pending != null) Load(pending);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) Step();
        }

        static bool Attached(Component c) => c.gameObject.components.Contains(c) && objects.Contains(c.gameObject);

        internal static void Call(MonoBehaviour b, string method, object value = null)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
