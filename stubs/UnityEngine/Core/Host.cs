// The host's part of the engine stand-in: the frame loop that runs the scripts' messages,
// coroutines and Invokes on a fixed frame clock, ends destroyed objects and builds scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public sealed class Invocation
        {
            internal readonly string method;
            internal readonly float at;
            internal Invocation(string method, float at) { this.method = method; this.at = at; }
        }

        sealed class SceneDefinition
        {
            internal Type[] roots;
            internal Action<List<Component>> setup;
        }

        /// <summary>Game seconds per frame.</summary>
        public static float FrameStep = 0.02f;

        /// <summary>Game seconds a background scene load takes (0: it ends on the next frame).</summary>
        public static float AsyncLoadSeconds;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<string, SceneDefinition> scenes = new Dictionary<string, SceneDefinition>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static bool building, creatingAssets;
        internal static string activeScene = "";

        public static void RegisterScene(string name, Type[] roots, Action<List<Component>> setup = null)
        {
            scenes[name] = new SceneDefinition { roots = roots, setup = setup };
        }

        /// <summary>Builds assets (prefabs): objects made meanwhile stay out of the scene until
        /// instantiated.</summary>
        public static T AsAsset<T>(Func<T> build)
        {
            bool was = creatingAssets;
            creatingAssets = true;
            try { return build(); }
            finally { creatingAssets = was; }
        }

        /// <summary>Runs an action on the next frame (after the given game seconds, if any).</summary>
        public static void Later(Action action) { later.Add(new KeyValuePair<float, Action>(-1f, action)); }
        public static void Later(float seconds, Action action) { later.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

        /// <summary>Ends every object and clears the clock, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); later.Clear(); pendingLoads.Clear(); pendingOps.Clear();
            activeScene = "";
            AsyncLoadSeconds = 0f;
            Time.Reset();
            PlayerPrefs.Reload();
        }

        public static void Step()
        {
            Time.Advance(FrameStep);
            LoadPendingScenes();
            List<KeyValuePair<float, Action>> due = later.FindAll(l => l.Key <= Time.time);
            later.RemoveAll(l => l.Key <= Time.time);
            foreach (KeyValuePair<float, Action> l in due) Guard(l.Value);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !Live(mb) || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            Each("Update");
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Live(mb)) RunInvokes(mb);
                if (!Live(mb) || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!c.done && c.Ready() && !c.Step()) mb.coroutines.Remove(c);
            }
            Each("LateUpdate");
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            PlayerPrefs.Flush();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb) && mb.isActiveAndEnabled) Call(mb, message, null);
        }

        static bool Live(Behaviour b) { return !b.destroyed && !b.gameObject.destroyed; }

        static void RunInvokes(MonoBehaviour mb)
        {
            foreach (Invocation i in mb.invokes.ToArray())
            {
                if (i.at > Time.time) continue;
                mb.invokes.Remove(i);
                Call(mb, i.method, null);
            }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static object Call(MonoBehaviour mb, string name, object arg, bool rethrowMissing = false)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) { if (rethrowMissing) Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> table)) methods[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; if (m.GetParameters().Length == 0) break; }
            return table[name] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(mb, routine, methodName);
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                c.done = true;
                return c;
            }
            if (c.Step()) mb.coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in mb.coroutines.FindAll(which)) c.done = true;
            mb.coroutines.RemoveAll(which);
        }

        internal static void Add(GameObject go) { objects.Add(go); }
        internal static void Add(Component c) { if (c is MonoBehaviour mb) behaviours.Add(mb); }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // Awake and OnEnable of a component added to a live object, then the launch call
        // OnApplicationPause(false) that a script gets as it starts.
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            bool waking = !b.awoken;
            if (waking) { b.awoken = true; if (b is MonoBehaviour mb) Call(mb, "Awake", null); }
            if (b.enabledValue && !b.destroyed && !b.enabledCalled) EnableChanged(b, true);
            if (waking && b is MonoBehaviour started && !b.destroyed) Call(started, "OnApplicationPause", false);
        }

        internal static void Activate(params GameObject[] roots)
        {
            var all = new List<Component>();
            foreach (GameObject root in roots) if (!root.isAsset && root.activeInHierarchy) Gather(root, all);
            var woken = new List<MonoBehaviour>();
            foreach (Component c in all) if (c is Behaviour b && !b.awoken && c.gameObject.activeInHierarchy) { b.awoken = true; if (b is MonoBehaviour mb) { woken.Add(mb); Call(mb, "Awake", null); } }
            foreach (Component c in all) Wake(c);
            foreach (MonoBehaviour mb in woken) if (Live(mb)) Call(mb, "OnApplicationPause", false);
        }

        /// <summary>The app quits: OnApplicationQuit to every live script.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent. Unlike Unity, no OnDisable or OnDestroy follows, and
            // the scripts stay live afterwards.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && Live(mb)) Call(mb, "OnApplicationQuit", null);
        }

        static void Gather(GameObject go, List<Component> all)
        {
            all.AddRange(go.components);
            foreach (Transform child in go.transform) Gather(child.gameObject, all);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            if (nowActive) { Activate(go); return; }
            var all = new List<Component>();
            Gather(go, all);
            foreach (Component c in all)
                if (c is Behaviour b && b.enabledCalled)
                {
                    EnableChanged(b, false);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
        }

        internal static void EnableChanged(Behaviour b, bool enabled)
        {
            if (b.enabledCalled == enabled) return;
            b.enabledCalled = enabled;
            if (b is MonoBehaviour mb) Call(mb, enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void QueueDestroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        /// <summary>
        /// Destroying a Transform here ends its whole game object. Unity instead refuses to destroy
        /// a Transform component and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) End(c);
                go.transform.SetParent(null, false);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { End(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void End(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enabledCalled) EnableChanged(b, false);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    mb.invokes.Clear();
                    if (b.awoken) Call(mb, "OnDestroy", null);
                    behaviours.Remove(mb);
                }
            }
            c.destroyed = true;
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool background = false)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
            var op = new AsyncOperation { readyAt = background ? Time.time + AsyncLoadSeconds : 0f };
            pendingOps.Add(op);
            return op;
        }

        static void LoadPendingScenes()
        {
            while (pendingLoads.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> load = pendingLoads[0];
                AsyncOperation op = pendingOps[0];
                if (Time.time < op.readyAt) { op.progress = 0.9f * (1f - (op.readyAt - Time.time) / AsyncLoadSeconds); return; }
                pendingLoads.RemoveAt(0); pendingOps.RemoveAt(0);
                BuildScene(load.Key, load.Value);
                op.Complete();
            }
        }

        static void BuildScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
                activeScene = name;
            }
            Console.WriteLine("[Host] Loading scene " + name);
            SceneDefinition def = scenes[name];
            var created = new List<Component>();
            var shared = new Dictionary<Type, Object>();
            var owners = new Dictionary<Component, Component>();
            building = true;
            try
            {
                foreach (Type type in def.roots)
                {
                    Component c = new GameObject(type.Name).AddComponent(type);
                    created.Add(c);
                    for (Type t = type; t != null && t != typeof(MonoBehaviour) && !shared.ContainsKey(t); t = t.BaseType) shared[t] = c;
                }
                int filled = 0;
                for (; filled < created.Count; filled++) Serialization.FillReferences(created[filled], shared, created, owners);
                // The start may set what a scene file would (arrays, companion components); the
                // components it adds to the list get their references filled too.
                def.setup?.Invoke(created);
                for (; filled < created.Count; filled++) Serialization.FillReferences(created[filled], shared, created, owners);
            }
            finally { building = false; }
            // The whole scene wakes before its scripts get their launch call.
            Activate(created.ConvertAll(c => c.gameObject.transform.root.gameObject).FindAll(go => !go.destroyed).Distinct().ToArray());
            SceneManager.RaiseLoaded(new Scene(name), mode);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        static float unscaledTime;
        /// <summary>
        /// Equal to deltaTime here, not an average over recent frames as in Unity; with a fixed
        /// frame step the two would agree anyway.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Sums the frame steps, so it moves only when Step runs, not with the wall clock as in
        /// Unity. With FrameStep 0.02 and timeScale 0.5, ten frames give 0.2 here and 0.1 in time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// Nothing here reads fixedDeltaTime, and the frame loop sends no FixedUpdate, unlike
        /// Unity.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }

        /// <summary>
        /// Every frame lasts exactly the given step, so deltaTime never varies with frame rate and
        /// is never clamped as in Unity.
        /// </summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>
    /// Carries only a name, while Unity's Scene also has buildIndex, path, isLoaded and more.
    /// </summary>
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    /// <summary>
    /// Only sceneLoaded and the load calls exist here. Unity's SceneManager also offers unloading,
    /// sceneUnloaded and activeSceneChanged, among others.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.QueueLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Host.QueueLoad(sceneName, mode, true); }
    }
}
