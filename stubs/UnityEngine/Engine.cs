// Stand-in for the Unity engine's object model and player loop (Unity cannot run here): only the
// members the game's scripts call, in Unity's order of messages. Engine is the stand-in's own
// host API, used by the start (example/) to register scenes, prefabs and art and to run frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Log = new List<string>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Object> doomed = new HashSet<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static float fixedTime;

        public static void Print(string line)
        {
            Log.Add(line);
            Output(line);
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        /// <summary>Calls the named message on the component, whatever its access; false if it has none.</summary>
        internal static bool Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
            }
            return true;
        }

        /// <summary>An exception in a script is logged, as Unity does, and the frame goes on.</summary>
        internal static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, name)] = m;
            }
            return m;
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>
        /// Only Awake is sent: OnEnable never follows it, and OnDisable is not sent on
        /// SetActive(false) or Destroy, whereas Unity sends OnEnable after Awake and on each
        /// activation, and OnDisable before deactivation and destruction.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (!c.awake && go.activeInHierarchy) { c.awake = true; Send(c, "Awake"); }
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        static void Broadcast(string message)
        {
            foreach (Component c in objects.ToList().SelectMany(o => o.components.ToList()))
                if (Live(c) && c.started) Send(c, message);
        }

        static void StartPending()
        {
            foreach (Component c in objects.ToList().SelectMany(o => o.components.ToList()))
                if (!c.started && c.awake && Live(c)) { c.started = true; Send(c, "Start"); }
        }

        /// <summary>Unity's context on the game's thread: work posted to it from another thread runs in the next frame, after Update.</summary>
        class GameThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback work, object state) => posted.Enqueue((work, state));

            /// <summary>A posted script's exception is logged, as Unity does, and the rest still run.</summary>
            internal void RunPosted()
            {
                while (posted.TryDequeue(out (SendOrPostCallback work, object state) next))
                {
                    try
                    {
                        next.work(next.state);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
        }

        static readonly GameThreadContext gameThread = new GameThreadContext();

        /// <summary>Runs the host's input on the game's thread, whose current context is Unity's.</summary>
        public static void OnGameThread(Action action)
        {
            SynchronizationContext outer = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(gameThread);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(outer);
            }
        }

        /// <summary>One frame of dt seconds: Start, FixedUpdate steps with physics, Update, posted work, coroutines, LateUpdate, then destroys and scene loads.</summary>
        public static void Frame(float dt) => OnGameThread(() => RunFrame(dt));

        static void RunFrame(float dt)
        {
            StartPending();
            Time.time += dt;
            // Catch-up steps have no cap, so a dt of 1 runs 50 steps of 0.02, whereas Unity limits
            // a frame's fixed steps by Time.maximumDeltaTime; also Time.time already holds the
            // frame's end here, where Unity gives FixedUpdate Time.fixedTime.
            for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            StartPending();
            Broadcast("Update");
            gameThread.RunPosted();
            // A coroutine started in this frame's Update is already in the list and advances again
            // now, so its yield return null resumes in the same frame, whereas Unity resumes it in
            // the next one.
            foreach (Coroutine c in coroutines.ToList()) c.Step();
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed) doomed.Add(obj);
        }

        static void EndOfFrame()
        {
            while (doomed.Count > 0)
            {
                List<Object> now = doomed.ToList();
                doomed.Clear();
                foreach (Object o in now) Kill(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(go);
                Scenes[scene]();
                Print("Scene: " + scene);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in go.components.ToList()) Kill(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c.awake) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            // An unknown name throws here, whereas Unity logs an error and loads nothing.
            if (!Scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Instantiate(original, null);

        /// <summary>A prefab builds a fresh copy.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = (GameObject)original;
            if (source.builder == null) throw new NotSupportedException("Only prefabs registered by the start can be instantiated");
            GameObject copy = source.builder();
            if (parent != null) copy.transform.SetParent(parent, false);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> builder;
        internal bool kept;
        bool active = true;
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { go = this, awake = true };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>A prefab asset: not in the scene; Instantiate calls the builder.</summary>
        public GameObject(string name, Func<GameObject> builder) : this(name)
        {
            Engine.objects.Remove(this);
            this.builder = builder;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && builder == null && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            if (includeInactive || activeInHierarchy) found.AddRange(components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// Matches an exact name only, whereas Unity also takes a path such as a/b.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awake, started;
        /// <summary>As in Unity, a destroyed component no longer reaches its object.</summary>
        public GameObject gameObject => destroyed ? throw new MissingReferenceException("The " + GetType().Name + " has been destroyed but is still accessed") : go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            if (c.Advance()) Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        float resumeAt;

        internal bool Advance()
        {
            if (!routine.MoveNext()) return false;
            if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            return true;
        }

        /// <summary>Resumes when its wait is over; a coroutine stops with its behaviour or its object's deactivation.</summary>
        internal void Step()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Engine.coroutines.Remove(this); return; }
            if (routine.Current is WaitForSeconds && Time.time < resumeAt) return;
            // Any other yielded value, a Coroutine or WaitForEndOfFrame included, resumes in the
            // next frame, whereas Unity waits for a yielded coroutine to finish.
            if (routine.Current is WWW www && !www.isDone) return;
            if (!Advance()) Engine.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parents only shift: their rotation and scale leave a child's position untouched, and
            // rotation is the object's own alone, whereas Unity composes both through the parent's
            // full transform.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Finds direct children by name only, unlike Unity, which also takes a path such as a/b.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public Vector3 forward
        {
            get
            {
                Vector3 e = rotation.eulerAngles * (Mathf.PI / 180f);
                return new Vector3(Mathf.Sin(e.y) * Mathf.Cos(e.x), -Mathf.Sin(e.x), Mathf.Cos(e.y) * Mathf.Cos(e.x));
            }
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = Mathf.Atan2(d.x, d.z) * 180f / Mathf.PI;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * 180f / Mathf.PI;
            rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
        }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float deltaTime, time;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Engine.Print("Error: " + message);
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android unless the host sets it, whereas Unity reports the platform the game
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string version = "1.0";
        /// <summary>
        /// Ignored: frames run only when the host calls Engine.Frame, whereas Unity paces frames by
        /// this value.
        /// </summary>
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) => Engine.Print("Open URL: " + url);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Max itself never comes out, since NextDouble stays below 1, whereas Unity's float Range
        /// may return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
        }

        public static void Register(string path, Func<GameObject> prefab) => Register(path, new GameObject(path, prefab));

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
        public static Object Load(string path, Type type) => type.IsInstanceOfType(Load(path)) ? Load(path) : null;

        public static T[] LoadAll<T>(string folder) where T : Object =>
            assets.Where(a => a.Key.StartsWith(folder + "/") && a.Value is T).Select(a => (T)a.Value).ToArray();
    }

    public static class PlayerPrefs
    {
        public static string Folder = ".";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    string file = System.IO.Path.Combine(Folder, "PlayerPrefs.txt");
                    if (System.IO.File.Exists(file))
                        foreach (string line in System.IO.File.ReadAllLines(file))
                            values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                return values;
            }
        }

        /// <summary>
        /// Runs on every SetInt and SetString, whereas Unity writes prefs to disk on quit or on
        /// PlayerPrefs.Save.
        /// </summary>
        static void Save()
        {
            System.IO.Directory.CreateDirectory(Folder);
            System.IO.File.WriteAllLines(System.IO.Path.Combine(Folder, "PlayerPrefs.txt"), Values.Select(v => v.Key + "\t" + v.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key]) : 0;
        public static string GetString(string key) => HasKey(key) ? Values[key] : "";
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerCollider" };
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; several requests in one frame load once.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
