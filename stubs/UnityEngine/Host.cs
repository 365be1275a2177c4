// Stand-in for the Unity player loop, written for this project; it is not Unity's code. The host program
// registers the scenes (methods that build them), loads one and steps frames with a fixed deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            internal MonoBehaviour owner; internal string method; internal float due, repeat;
            internal Invocation(MonoBehaviour o, string m, float d, float r) { owner = o; method = m; due = d; repeat = r; }
        }

        internal static List<GameObject> allObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool loading;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pendingLevel;
        static int creationOrder;

        public static bool quit;
        public static string loadedLevelName { get; private set; }
        public static Action<string> output = Console.WriteLine;
        public static readonly List<string> errors = new List<string>();

        // Forget every object, scene and timer: a fresh engine (the tests start each game anew).
        public static void Reset()
        {
            allObjects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            scenes.Clear(); errors.Clear(); Physics.Clear(); Input.Clear();
            quit = false; pendingLevel = null; Time.time = 0;
        }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void LoadScene(string name, bool sendLoaded = false)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded."); return; }
            foreach (var root in SceneObjects().Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(root);
            loadedLevelName = name;
            loading = true;
            var before = new HashSet<GameObject>(allObjects);
            try { scenes[index].Value(); } finally { loading = false; }
            foreach (var go in allObjects.Where(g => !before.Contains(g)).ToList())
                if (go.inRegistry && !go.isPrefab && go.activeInHierarchy) AwakenObject(go);
            if (sendLoaded)
                foreach (var b in behaviours.ToList())
                    if (b.awoken && !b.destroyed && b.isActiveAndEnabled) Send(b, "OnLevelWasLoaded", new object[] { index });
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        // One frame: Start, FixedUpdate, physics, Update, animation, Invoke, coroutines, LateUpdate, then destruction.
        public static void Step()
        {
            // Unlike Unity, where deltaTime is the real length of the last frame, every frame here
            // lasts exactly fixedDeltaTime. FixedUpdate and the physics run once per frame instead
            // of as often as the elapsed time requires.
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            foreach (var b in Live())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            Broadcast("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Broadcast("Update");
            foreach (var a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Tick(Time.deltaTime);
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            Input.EndFrame();
            foreach (var p in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            if (pendingLevel != null)
            {
                var level = pendingLevel; pendingLevel = null;
                LoadScene(level, true);
            }
        }

        // Runs frames for the given seconds of game time, or until Application.Quit.
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds && !quit; t += Time.fixedDeltaTime) Step();
        }

        static List<MonoBehaviour> Live() { return behaviours.Where(b => !b.destroyed && b.awoken).ToList(); }
        static void Broadcast(string message)
        {
            foreach (var b in Live())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return allObjects.Where(g => g.inRegistry && !g.destroyed && !g.isPrefab);
        }

        internal static void Register(GameObject go)
        {
            var all = Subtree(go);
            foreach (var g in all)
                if (!g.inRegistry) { g.inRegistry = true; g.order = creationOrder++; allObjects.Add(g); }
            if (!loading && !go.isPrefab && go.activeInHierarchy)
                foreach (var g in all) if (g.activeInHierarchy) AwakenObject(g);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            foreach (var c in go.transform.children) list.AddRange(Subtree(c.gameObject));
            return list;
        }

        static void AwakenObject(GameObject g) { foreach (var c in g.components.ToList()) Awaken(c); }

        internal static void Awaken(Component c)
        {
            if (c is AudioSource a && a.playOnAwake && a.clip != null) a.Play();
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Send(mb, "Awake");
                if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
            }
        }

        // The object shown or hidden, and its children that are active themselves.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !mb.awoken) Awaken(mb);
                else if (mb.awoken && mb.enabled) Send(mb, active ? "OnEnable" : "OnDisable");
            }
            if (!active) Physics.Forget(go);
            foreach (var c in go.transform.children.ToList())
                if (c.gameObject.activeSelf) ActivationChanged(c.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && !mb.destroyed)
                        {
                            if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                            Send(mb, "OnDestroy");
                        }
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Forget(c);
                    allObjects.Remove(g);
                }
                if (go.transform.parentInternal != null) go.transform.parentInternal.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.owner == mb);
                foreach (var co in coroutines.Where(co => co.owner == mb)) co.done = true;
            }
            if (c is Collider col) Physics.Forget(col);
        }

        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static MethodInfo FindMethod(Type t, string name, int argc)
        {
            string key = t.FullName + ":" + name;
            if (!methodCache.TryGetValue(key, out var ms))
            {
                var list = new List<MethodInfo>();
                for (var bt = t; bt != null && bt != typeof(MonoBehaviour); bt = bt.BaseType)
                    list.AddRange(bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && list.All(o => o.GetBaseDefinition() != m.GetBaseDefinition())));
                methodCache[key] = ms = list.ToArray();
            }
            return ms.FirstOrDefault(m => m.GetParameters().Length == argc) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        // Calls a script's method by name, as a UI event does: the argument is converted to the parameter's type.
        public static void Invoke(MonoBehaviour b, string name, object[] args) { Send(b, name, args); }

        // Calls a script's method by name, non-public too, converting numbers to the parameter's type.
        internal static object Call(MonoBehaviour b, string name, object[] args)
        {
            var m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) throw new MissingMethodException(b.GetType().Name, name);
            var ps = m.GetParameters();
            var a = new object[ps.Length];
            for (int i = 0; i < ps.Length && i < args.Length; i++)
                a[i] = args[i] is IConvertible && (ps[i].ParameterType.IsPrimitive || ps[i].ParameterType == typeof(string)) ? Convert.ChangeType(args[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : args[i];
            try { return m.Invoke(b, a); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        // Sends a message: false when the script has no such method; errors are logged, as Unity does.
        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            if (FindMethod(b.GetType(), name, args.Length) == null) return false;
            try
            {
                if (Call(b, name, args) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.RequestLevel(name); }
        public static string loadedLevelName { get { return Host.loadedLevelName; } }
        public static void Quit() { Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.output(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Host.output("Warning: " + message); }
        /// <summary>
        /// Unlike Unity, each error message is also kept in Host.errors, and all logging goes
        /// through Host.output as plain text with a prefix.
        /// </summary>
        public static void LogError(object message) { Host.errors.Add(message?.ToString()); Host.output("Error: " + message); }
        public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int seed { set { InitState(value); } }
        /// <summary>
        /// NextDouble never returns 1, so this lies in [0, 1), whereas Unity's Random.value can be
        /// 1.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Max is never reached here, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
