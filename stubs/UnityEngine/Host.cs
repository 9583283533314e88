// Stand-in for Unity's player loop, Time, coroutines and their yield instructions, Debug,
// PlayerPrefs and UnityEngine.SceneManagement. Host.Step and Host.ClearScene are stand-in only:
// the host (the example, the tests) calls them to run frames as the engine does.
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
        /// <summary>
        /// Each frame lasts exactly 0.02 s here, while Unity's deltaTime follows the real frame
        /// rate.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static int frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour target; public string method; public float time, repeat;
            public Invocation(MonoBehaviour target, string method, float time, float repeat)
            { this.target = target; this.method = method; this.time = time; this.repeat = repeat; }
        }

        internal static IEnumerable<GameObject> Scene() => objects.Where(g => g.inScene).ToList();

        static IEnumerable<Behaviour> Live() => Scene().SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(Alive).ToList();

        static bool Alive(Behaviour b) => b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>Stand-in only: advances time by the given seconds in fixed 0.02 s frames.</summary>
        public static void Step(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
            {
                frameCount++;
                Time.time += FrameTime;
                Time.deltaTime = FrameTime;
                foreach (var b in Live().Where(b => !b.started))
                    if (Alive(b)) { b.started = true; Call(b, "Start"); }
                Input.BeginFrame();
                // This loop never calls LateUpdate, which Unity calls after every Update.
                foreach (var b in Live().Where(b => b.started)) if (Alive(b)) Call(b, "Update");
                // FixedUpdate runs once per frame after Update with the frame's deltaTime, unlike
                // Unity, which runs it on its own fixed timestep before Update, zero or more times
                // a frame.
                foreach (var b in Live().Where(b => b.started)) if (Alive(b)) Call(b, "FixedUpdate");
                foreach (var b in Live()) if (Alive(b)) b.Tick();
                foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
                {
                    if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                    if (inv.repeat < 0) invokes.Remove(inv); else inv.time += inv.repeat;
                    Call(inv.target, inv.method);
                }
                foreach (var co in coroutines.ToList()) co.Step();
                foreach (var d in destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToList())
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
                Input.EndFrame();
                SceneManager.EndFrame();
            }
        }

        /// <summary>Stand-in only: empties the scene and the loop's queues and resets the clock.</summary>
        public static void ClearScene()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
            Time.time = 0;
            Input.Clear();
            SceneManager.Reset();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                if (g.activeInHierarchy) Deactivate(g, false);
                foreach (var c in g.components.ToList()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; }
                g.transform.SetParent(null);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>Wakes and enables the components of an object that has become active.</summary>
        internal static void Activate(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy) return;
            foreach (var o in Tree(g).Where(o => o.activeInHierarchy).ToList())
                foreach (var c in o.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
        }

        /// <summary>Disables the components of an active object that is about to become inactive.</summary>
        internal static void Deactivate(GameObject g, bool check = true)
        {
            if (check && (!g.inScene || !g.activeInHierarchy)) return;
            foreach (var o in Tree(g).Where(o => o.activeInHierarchy).ToList())
            {
                coroutines.RemoveAll(co => co.owner.gameObject == o);
                foreach (var c in o.components.OfType<Behaviour>().ToList())
                    if (c.enabled && c.awoken) Call(c, "OnDisable");
            }
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message method by name, whatever its access; false when there is none.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m0 = Method(c.GetType(), name, 0), m1 = Method(c.GetType(), name, 1);
            if (m1 != null && (arg != null || m0 == null) && (arg == null || m1.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                Run(c, m1, new[] { arg });
            else if (m0 != null) Run(c, m0, null);
            else return false;
            return true;
        }

        static void Run(Component c, MethodInfo m, object[] args)
        {
            // As in Unity, a script's exception is logged and the loop goes on.
            try
            {
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Host.FrameTime;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        Func<bool> ready = () => true;
        int steppedFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Step()
        {
            // A coroutine moves on at most once a frame, so "yield return null" waits for the next one.
            if (done || steppedFrame == Host.frameCount || !ready()) return;
            steppedFrame = Host.frameCount;
            bool more = false;
            try { more = !owner.destroyed && routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more) { done = true; Host.coroutines.Remove(this); return; }
            switch (routine.Current)
            {
                case WaitForSeconds w: float until = Time.time + w.seconds; ready = () => Time.time >= until - 1e-4f; break;
                case WaitUntil w: ready = w.predicate; break;
                case Coroutine c: ready = () => c.done; break;
                default: ready = () => true; break;
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output rather than to Unity's console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) =>
            LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Does nothing here, while Unity's Save writes the stored values to disk.
        /// </summary>
        public static void Save() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Mission" };
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>The load happens at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode));

        internal static void Reset() { pending.Clear(); active = new Scene { name = "Mission" }; }

        internal static void EndFrame()
        {
            foreach (var (name, mode) in pending.ToList())
            {
                pending.Remove((name, mode));
                var scene = new Scene { name = name };
                if (mode == LoadSceneMode.Single)
                {
                    // A single-mode load here only destroys the open scene's root objects and
                    // renames the active scene; nothing of the named scene is created, whereas
                    // Unity instantiates that scene's contents.
                    foreach (var g in Host.Scene().Where(g => g.transform.parent == null).ToList()) Host.DestroyNow(g);
                    active = scene;
                }
                sceneLoaded?.Invoke(scene, mode);
            }
        }
    }
}
