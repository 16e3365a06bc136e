// Stand-in for the Unity engine (UnityEngine with its UI, Audio, Events, SceneManagement and SocialPlatforms parts):
// only what the game's scripts, the start and the tests call. Nothing is rendered, heard or simulated: the start
// builds the scenes, delivers contacts with SendMessage and runs the frames through Host. Positions are world
// positions; moving a parent does not move its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop, for the host alone: the loaded scene, the lifecycle calls by method name, the
    /// coroutines and the scene loads that Application asks for.
    /// </summary>
    public static class Host
    {
        public static string[] scenes = new string[0]; // scene names in build order
        public static Action<int> build;               // builds a scene's objects by build index
        public static bool quit;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static bool loading;
        internal static int pending = -1;
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public IEnumerator it;
            public MonoBehaviour owner;
            public float wait;
        }

        /// <summary>Forgets the objects, calls and time of a former run.</summary>
        public static void Reset()
        {
            roots.Clear(); kept.Clear(); awoken.Clear(); started.Clear(); routines.Clear();
            pending = -1;
            quit = false;
            Time.timeScale = 1;
        }

        /// <summary>Drops the objects that DontDestroyOnLoad does not keep, builds the scene, then wakes it.</summary>
        public static void Load(int index)
        {
            pending = -1;
            roots.RemoveAll(g => !kept.Contains(g));
            Application.loadedLevel = index;
            loading = true;
            build(index);
            loading = false;
            foreach (GameObject g in roots.ToArray()) Wake(g);
        }

        /// <summary>Takes a root object out of the scene: no lookup finds it and Instantiate alone copies it.</summary>
        public static GameObject Prefab(GameObject g)
        {
            roots.Remove(g);
            return g;
        }

        /// <summary>The loaded scene's objects that are active in the hierarchy, each parent before its children.</summary>
        public static List<GameObject> Objects()
        {
            var found = new List<GameObject>();
            foreach (GameObject g in roots.ToArray()) Collect(g, found);
            return found;
        }

        static void Collect(GameObject g, List<GameObject> found)
        {
            if (!g.activeSelf) return;
            found.Add(g);
            foreach (Transform child in g.transform.children.ToArray()) Collect(child.gameObject, found);
        }

        /// <summary>Runs frames of Time.fixedDeltaTime: Start, FixedUpdate, Update, coroutines, then a scene load.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++)
            {
                Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
                var all = Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in all) Begin(b);
                if (Time.timeScale != 0)
                    foreach (MonoBehaviour b in all) if (Begin(b)) Call(b, "FixedUpdate");
                foreach (MonoBehaviour b in all) if (Begin(b)) Call(b, "Update");
                foreach (Routine r in routines.ToArray())
                {
                    if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                    else if ((r.wait -= Time.deltaTime) <= 0) { routines.Remove(r); Step(r); }
                }
                if (pending >= 0) Load(pending);
            }
        }

        // True while the behaviour is called; runs its Start before its first call.
        static bool Begin(MonoBehaviour b)
        {
            if (!b.enabled || !b.gameObject.activeInHierarchy || !b.gameObject.components.Contains(b)) return false;
            if (started.Add(b)) Call(b, "Start");
            return true;
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            var found = new List<GameObject>();
            Collect(g, found);
            foreach (MonoBehaviour b in found.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray()) Awake(b);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (awoken.Add(b)) Call(b, "Awake");
        }

        // Calls a script's method by name, private ones too; an exception is printed, as the engine logs it.
        internal static void Call(MonoBehaviour b, string method, object arg = null)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { Console.WriteLine(e); }
        }

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) return;
            }
            catch (Exception e) { Console.WriteLine(e); return; }
            r.wait = r.it.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add(r);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>Copies a GameObject with its children and components into the scene; references inside the copy
        /// to parts of the original go to the matching parts of the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original as GameObject, map);
            foreach (Component c in map.Values.OfType<Component>()) Relink(c, map);
            // Only a GameObject is copied: a component passed in gives a null reference error,
            // whereas Unity copies the component's object and returns the matching component.
            if (!Host.loading) Host.Wake(copy);
            return copy as T;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform, true);
            return copy;
        }

        static void Relink(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is UnityEventBase e) f.SetValue(c, e.Copy());
                    else if (value != null && map.TryGetValue(value, out object to)) f.SetValue(c, to);
                }
        }

        /// <summary>
        /// Takes effect at once, whereas Unity destroys at the end of the frame; a destroyed child
        /// is only deactivated and stays in its parent's children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (obj is GameObject g)
            {
                g.activeSelf = false;
                Host.roots.Remove(g);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Objects().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// A component gives null here, so nothing is kept, whereas Unity keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Host.kept.Add(target as GameObject);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null ? Host.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // No OnEnable or OnDisable is ever called, and Awake only on a first activation; Unity
            // calls OnEnable and OnDisable at each change.
            if (!was && !Host.loading) Host.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Host.loading) Host.Awake(b);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // With no receiving method nothing happens, whereas Unity's default options log an
            // error that the message had no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => Host.Objects().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Objects().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { it = routine, owner = this });

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 lossyScale
        {
            get
            {
                if (parent == null) return localScale;
                Vector3 s = parent.lossyScale;
                return new Vector3(localScale.x * s.x, localScale.y * s.y, localScale.z * s.z);
            }
        }

        /// <summary>With worldPositionStays false, the position is taken as an offset from the new parent.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (this.parent == null) Host.roots.Remove(gameObject);
            else this.parent.children.Remove(this);
            this.parent = parent;
            if (parent == null)
            {
                Host.roots.Add(gameObject);
                return;
            }
            parent.children.Add(this);
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            if (!worldPositionStays) position = parent.position + position;
        }

        /// <summary>Turns by Euler angles in degrees, about the object's own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        // Differences below 1e-5 count as equal.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees: turns about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * (float)Math.PI / 360, s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Rotations that all but match count as equal.
        public static bool operator ==(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object other) => other is Quaternion q && this == q;
        public override int GetHashCode() => (x, y, z, w).GetHashCode();
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // The int max is excluded, the float max included.
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));
        public static int RandomRange(int min, int max) => Range(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int loadedLevel { get; internal set; }

        // A load takes effect at the end of the frame.
        public static void LoadLevel(int index) => Host.pending = index;
        /// <summary>
        /// A name not in Host.scenes sets -1, so nothing loads and nothing is reported, whereas
        /// Unity logs an error for a scene not in the build.
        /// </summary>
        public static void LoadLevel(string name) => Host.pending = Array.IndexOf(Host.scenes, name);
        public static void Quit() => Host.quit = true;
    }

    /// <summary>Kept in a plain file, one key=value a line, read at first use.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => Values.Clear();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause, with or without a clip; in Unity it turns false when a
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject other) => gameObject = other;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class HideInInspectorAttribute : Attribute { }

    /// <summary>The sign-in service: what it keeps is each achievement's progress and each board's best score.</summary>
    public static class Social
    {
        internal static readonly LocalUser user = new LocalUser();
        public static Dictionary<string, double> achievements = new Dictionary<string, double>();
        public static Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementID] = progress;
            callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(user.authenticated);
        }

        public static void ShowAchievementsUI() =>
            Debug.Log("Achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));

        public static void ShowLeaderboardUI() =>
            Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get; set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            // Sign-in always succeeds, and at once; the real service answers later and can fail.
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.pending = sceneBuildIndex;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and gives true, whereas Unity returns false for a name that is
            // not an exposed parameter.
            values[name] = value;
            return true;
        }

        /// <summary>
        /// A name never set gives false, where Unity gives the exposed parameter's current value.
        /// </summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Events
{
    public class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        // Instantiate gives each copy its own event, holding the original's listeners.
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(Action<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        public bool interactable = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        // onValueChanged is raised only when the value changes.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
