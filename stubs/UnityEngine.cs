// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): objects and components, the
// Awake/Start/Update order, coroutines, prefabs and Instantiate, scene loads and PlayerPrefs, as far as the
// game's scripts and the host in host/ use them. Engine is the host's handle on it: scenes, frames, prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Time.deltaTime is the fixed 1/30 second times timeScale, so every frame advances the same
    /// scaled time, while Unity measures deltaTime from the real frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName;
        public static event Action onFrame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static AsyncOperation loading;
        internal static bool building;

        public static GameObject[] Objects => objects.ToArray();

        /// <summary>Turns a built object into an asset: out of the scene, never woken, updated or found.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (GameObject o in Tree(root))
            {
                o.prefab = true;
                objects.Remove(o);
            }
        }

        internal static GameObject[] Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject))).ToArray();

        internal static void Wake(IEnumerable<GameObject> list)
        {
            if (building) return;
            foreach (GameObject o in list.ToArray())
                if (!o.prefab && o.activeInHierarchy)
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Awake(b);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>Calls a script's message (Awake, Start, Update, an event's method) by name; errors are logged.</summary>
        public static void Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        static bool Running(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            MonoBehaviour[] all = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all)
                if (Running(b) && b.started) Call(b, "Update");
            foreach (MonoBehaviour b in all) b.TickRoutines();
            onFrame?.Invoke();
            Flush();
            if (loading != null && (loading.progress += 0.3f) >= 0.9f) Load();
        }

        static void Load()
        {
            AsyncOperation op = loading;
            loading = null;
            foreach (GameObject o in objects.ToArray())
                if (o.transform.parent == null && !o.keep) Kill(o);
            building = true;
            SceneName = op.scene;
            Scenes[op.scene]();
            building = false;
            Wake(objects);
            Flush();
            op.progress = 1f;
            op.isDone = true;
        }

        static void Flush()
        {
            foreach (Object o in doomed.ToArray()) Kill(o);
            doomed.Clear();
        }

        static void Kill(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            go.transform.SetParent(null);
            foreach (GameObject t in Tree(go))
            {
                t.destroyed = true;
                t.components.ForEach(x => x.destroyed = true);
                objects.Remove(t);
            }
        }

        internal static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.active = src.active;
            go.transform.position = src.transform.position;
            go.transform.rotation = src.transform.rotation;
            go.transform.localScale = src.transform.localScale;
            go.transform.SetParent(parent);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in src.transform.children.ToArray()) Copy(child.gameObject, go.transform, map);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>A reference into the copied tree points to the copy; arrays and serializable classes are copied.</summary>
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v == null || v is string || v.GetType().IsValueType || !v.GetType().IsDefined(typeof(SerializableAttribute))) return v;
            object copy = Activator.CreateInstance(v.GetType());
            CopyFields(v, copy, map);
            return copy;
        }
    }

    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public string name;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && Dead(this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            if (o) Engine.doomed.Add(o);
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>The newest active object of that type in the scene.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject o in Enumerable.Reverse(Engine.objects.ToArray()))
                if (o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // The copy keeps the original's name unchanged, where Unity appends (Clone) to an
            // instantiated object's name.
            GameObject copy = Engine.Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) Engine.CopyFields(c, pair.Value, map);
            Engine.Wake(Engine.Tree(copy));
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, prefab;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Switching an object on only wakes its scripts here, and no OnEnable or OnDisable is
        /// sent, while Unity sends both when an object is switched on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(Engine.Tree(this));
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour b && !Engine.building && !prefab && activeInHierarchy) Engine.Awake(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren, which by
        /// default returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Engine.Tree(this).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored and position is a plain field, so a child neither moves
        /// with its parent nor changes on reparenting, while in Unity a transform's world position
        /// follows its parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public float wait;
        }

        [NonSerialized] internal bool awoken, started;
        [NonSerialized] readonly List<Routine> routines = new List<Routine>();

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine to its first yield; the engine resumes it each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            if (Step(r)) routines.Add(r);
        }

        public void StopAllCoroutines() => routines.Clear();

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // Any yielded value other than WaitForSeconds waits just one frame, so a yielded
            // nested routine or another yield instruction does not hold the routine the way it
            // does in Unity.
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0f;
            return true;
        }

        internal void TickRoutines()
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                routines.Clear();
                return;
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r) || (r.wait > 0f && (r.wait -= Time.deltaTime) > 0f)) continue;
                if (!Step(r)) routines.Remove(r);
            }
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone;
        public float progress;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Components print in their shortest invariant form, such as (0, 0, 5), where Unity prints
        /// a fixed number of decimals.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    /// <summary>The sound device: remembers the clip it plays and the last effect.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastShot;
        public bool isPlaying;
        /// <summary>
        /// No sound plays: isPlaying stays true until Stop, while Unity clears it once the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip shot) => lastShot = shot;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// The identifier is fixed here, where Unity reads it from the build's settings.
        /// </summary>
        public static string bundleIdentifier = "com.studio.zombieshooter";
        /// <summary>
        /// The address is only printed, not opened as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HideInInspector : Attribute { }

    /// <summary>Kept in the file that PLAYERPREFS_FILE names (PlayerPrefs.txt by default), written on each change.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, string> data = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => data.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        /// <summary>
        /// Each change rewrites the whole file at once, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            data[key] = value;
            File.WriteAllLines(file, data.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load happens at the end of the frame; an asynchronous one after a few frames of progress.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName, progress = 0.9f };

        /// <summary>
        /// Progress is a count that Frame raises by 0.3 at each frame's end, so an asynchronous
        /// load happens on the third frame, and LoadScene, which starts at 0.9, loads at the end of
        /// the first frame that reaches it. Unity reports the real loading progress.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
