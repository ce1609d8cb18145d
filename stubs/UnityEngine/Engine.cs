// Stand-in for the Unity engine's player loop and services (UnityEngine): Engine is the host that
// the example drives (scenes, frames, input, resources); Time, Input, Screen, Application,
// PlayerPrefs (in memory), Debug, Resources and SceneManager are the engine's own static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: registered scenes, the frame loop (a fixed 0.02 s step), the
    /// life-cycle messages, deferred destruction and scene loads.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(FieldInfo field, object value)> initialStatics = new List<(FieldInfo, object)>();
        static int? pendingScene;
        static int loading;
        internal static int frameCount;
        internal static string sceneName = "";

        public static bool QuitRequested { get; private set; }
        public static NetworkReachability Reachability = NetworkReachability.NotReachable;
        public static IEnumerable<GameObject> Objects => objects;
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.values;

        /// <summary>
        /// Starts afresh: every object is destroyed, scenes, prefs, input and resources are
        /// emptied, and the static fields of the game and the engine take their first values again.
        /// </summary>
        public static void Reset()
        {
            var statics = typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            if (initialStatics.Count == 0) initialStatics.AddRange(statics.Select(f => (f, f.GetValue(null))));
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); resources.Clear(); scenes.Clear();
            PlayerPrefs.values.Clear(); Input.touchList.Clear(); Input.keys.Clear();
            foreach (var (field, value) in initialStatics) field.SetValue(null, value);
            // Every reset seeds Random with 0, so runs repeat exactly; Unity seeds it differently
            // at each start.
            Random.InitState(0);
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void AddResource(string name, Object asset) => resources[name] = asset;

        /// <summary>Loads scene 0 at once.</summary>
        public static void Start() => LoadNow(0);

        public static void Touch(TouchPhase phase, float x, float y) =>
            Input.touchList.Add(new Touch { phase = phase, position = new Vector2(x, y) });

        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        static void Frame()
        {
            frameCount++;
            for (bool any = true; any;)
            {
                any = false;
                foreach (var c in Running())
                    if (!c.started && Runs(c)) { c.started = any = true; Send(c, "Start"); }
            }
            // FixedUpdate runs exactly once per frame here, while Unity may run it zero or several
            // times per frame, depending on the fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co) || co.steppedFrame == frameCount) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (Time.time + 1e-4f >= co.resumeAt) Step(co);
            }
            Broadcast("LateUpdate");
            Input.touchList.Clear();
            Input.keys.Clear();
            ProcessDestroys();
            if (pendingScene is int next)
            {
                pendingScene = null;
                LoadNow(next);
            }
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(Component c) => c.Alive && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void Broadcast(string message)
        {
            foreach (var c in Running())
                if (c.started && Runs(c)) Send(c, message);
        }

        internal static void Quit()
        {
            foreach (var c in Running()) if (Runs(c)) Send(c, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>A method of that name and parameter count, public or not, in the type or its bases.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return methods[(type, name, argc)] = found;
        }

        /// <summary>Calls a message on a component, as the engine does, and lets its exception through.</summary>
        public static object Send(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            try { return m?.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frameCount;
            if (!co.routine.MoveNext()) coroutines.Remove(co);
            else co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Awake (once) and OnEnable for a component whose object is active.</summary>
        internal static void Wake(Component c)
        {
            if (loading > 0) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c.Alive && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (go.activeInHierarchy) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in queued) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.parentTransform?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                if (c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not registered");
            pendingScene = index;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>
        /// Destroys what was not kept with DontDestroyOnLoad, builds the scene, then wakes its
        /// objects: Awake sees the fields the builder wired.
        /// </summary>
        static void LoadNow(int index)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.persistent) DestroyNow(go);
            sceneName = scenes[index].name;
            int first = objects.Count;
            loading++;
            try { scenes[index].build(); }
            finally { loading--; }
            foreach (var go in objects.GetRange(first, objects.Count - first))
                if (go.transform.parentTransform == null && go.activeInHierarchy && !go.destroyed) Activate(go);
            ProcessDestroys();
        }

        /// <summary>
        /// Instantiate: copies the hierarchy and its components; fields that point inside the
        /// copied hierarchy point at the copies. Scripts get their serialized fields (public or
        /// [SerializeField]), as in the engine.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            loading++;
            try
            {
                copy = CopyTree(original, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            finally { loading--; }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = IsEngineType(c.GetType()) ? c.Copy() : (Component)Activator.CreateInstance(c.GetType());
                copy.awoken = copy.started = false;
                if (copy is Renderer r) r.own = false;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(src.GetType());
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (engine) f.SetValue(dst, Remap(f.GetValue(dst), map));
                    else if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 s in this stub, while Unity reports the measured time of the
        /// last frame; time is the frame count times 0.02.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// KeyCode holds only Escape here, while Unity's enum lists every key.
    /// </summary>
    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Touches and keys are set by the host for one frame.</summary>
    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 by 1920 here, unlike Unity, which reports the real
        /// screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability => Engine.Reachability;
        public static void Quit() => Engine.Quit();
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// PlayerPrefs is an in-memory table here, and Engine.Reset empties it; Unity keeps the
        /// values on disk between runs.
        /// </summary>
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Save does nothing in this stub, while Unity writes the prefs to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>
        /// Log prints to the console in this stub, while Unity writes to its own log and console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>
        /// Load finds only objects registered with Engine.AddResource under that exact path and
        /// gives null otherwise; Unity loads from Resources folders.
        /// </summary>
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
        /// <summary>
        /// UnloadUnusedAssets does nothing here and returns no operation, unlike Unity's, which
        /// frees unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        /// <summary>
        /// An unknown scene name gives index -1, and RequestScene then throws ArgumentException;
        /// Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName));
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
