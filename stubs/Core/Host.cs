// Stand-in for the Unity engine, written for this project: Host, the core of the host (scene registry and loading, prefabs, UI objects, the frame loop in Unity's order, message dispatch by reflection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal const int ScreenWidth = 1280, ScreenHeight = 720;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        internal static long timerSeq;
        /// <summary>True while a scene builder runs: nothing is awakened until it returns.</summary>
        internal static bool loading;
        static string pendingLoad;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal long seq;
        }

        // Implemented by the input half (stubs/Runtime/HostInput.cs); without it they compile to nothing.
        // That half also defines internal static void ResetInput(), which Reset calls.
        static partial void BeginFrameInput();
        static partial void AfterUpdate();
        static partial void EndFrameInput();

        // ---- scenes ----
        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        static bool Known(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        internal static void RequestLoad(string name) { if (Known(name)) pendingLoad = name; }

        /// <summary>Loads now: destroys the scene's objects (not DontDestroyOnLoad ones), runs the builder, then Awake/OnEnable in creation order.</summary>
        public static void LoadScene(string name)
        {
            if (!Known(name)) return;
            pendingLoad = null;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && !g.dontDestroy && g.tr.parentT == null) Object.DestroyNow(g);
            Compact();
            ActiveScene = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var b in behaviours.ToArray()) WakeOne(b);
        }

        /// <summary>A new root object that is an asset: it and everything under it are never awakened, updated, found or triggered.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true };

        /// <summary>An object with a RectTransform whose screen rect is (x0,y0)-(x1,y1) in pixels, under parent if given.</summary>
        public static GameObject UI(string name, Transform parent = null, float x0 = 0, float y0 = 0, float x1 = 0, float y1 = 0)
        {
            var g = new GameObject(name, typeof(RectTransform));
            var rt = (RectTransform)g.tr;
            if (parent != null) rt.SetParent(parent, false);
            rt.offsetMin = new Vector2(x0, y0);
            rt.offsetMax = new Vector2(x1, y1);
            return g;
        }

        /// <summary>Every live scene GameObject (active or not), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.FindAll(g => !g.destroyed && !g.isAsset);

        public static string PathOf(GameObject go)
        {
            string s = go.name;
            for (var t = go.tr.parentT; t != null; t = t.parentT) s = t.go.name + "/" + s;
            return s;
        }

        // ---- frame loop ----
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.on && b.awoken && Live(b.go);

        /// <summary>One frame of dt unscaled seconds: input, Start, Update, animators and triggers, coroutines, Invoke timers, OnGUI, destroys and scene load.</summary>
        public static void Step(float dt = 1f / 60)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            BeginFrameInput();
            var list = behaviours.ToArray();
            foreach (var b in list) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in list) if (b.started && Runs(b)) Call(b, "Update");
            AfterUpdate();
            foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready) c.Advance();
            coroutines.RemoveAll(c => c.done);
            var due = timers.FindAll(t => t.due <= Time.now);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (var t in due) if (timers.Remove(t) && !t.owner.destroyed) Call(t.owner, t.method);
            foreach (var b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, "OnGUI");
            List<(Object obj, double due)> gone;
            while ((gone = pendingDestroy.FindAll(p => p.due <= Time.now)).Count > 0)
            {
                pendingDestroy.RemoveAll(p => p.due <= Time.now);
                foreach (var p in gone) Object.DestroyNow(p.obj);
            }
            Compact();
            if (pendingLoad != null) LoadScene(pendingLoad);
            EndFrameInput();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step();
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects and prefabs too, without OnDestroy), clears timers, coroutines and input; time back to 0.</summary>
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) { c.destroyed = true; (c as MonoBehaviour)?.StopRoutines(); }
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); pendingDestroy.Clear();
            pendingLoad = null;
            loading = false;
            ActiveScene = null;
            Time.now = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            ResetInput();
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            timers.RemoveAll(t => t.owner.destroyed);
        }

        // ---- activation ----
        static bool Live(GameObject g) => !loading && !g.destroyed && !g.isAsset && g.activeInHierarchy;

        /// <summary>Awake (once) and OnEnable (if enabled) when the behaviour's object is active in a scene and no scene is being built.</summary>
        internal static void WakeOne(MonoBehaviour b)
        {
            if (b.destroyed || !Live(b.go)) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.on && !b.live && !b.destroyed && Live(b.go)) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void Wake(GameObject g)
        {
            if (!Live(g)) return;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b) WakeOne(b);
            foreach (var t in g.tr.children.ToArray()) Wake(t.go);
        }

        /// <summary>The object left the active hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Sleep(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    b.StopRoutines();
                }
            foreach (var t in g.tr.children.ToArray()) Sleep(t.go);
        }

        // ---- messages by name ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> method0Cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Instance methods of that name on the type and its bases, any access, most derived first.</summary>
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var r)) return r;
            var l = new List<MethodInfo>();
            for (var k = type; k != null && k != typeof(Object); k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !l.Exists(x => Params(x).SequenceEqual(Params(m)))) l.Add(m);
            return methodCache[(type, name)] = l.ToArray();
        }

        static IEnumerable<Type> Params(MethodInfo m) => m.GetParameters().Select(p => p.ParameterType);

        internal static MethodInfo Method0(Type type, string name)
        {
            if (!method0Cache.TryGetValue((type, name), out var m))
                method0Cache[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m;
        }

        /// <summary>Calls a parameterless message method if the behaviour has one; exceptions are logged.</summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Method0(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        /// <summary>SendMessage/BroadcastMessage to these receivers: an error if none has the method.</summary>
        internal static void Message(MonoBehaviour[] receivers, string name, object arg)
        {
            bool any = false;
            foreach (var b in receivers)
            {
                var ms = b.destroyed ? new MethodInfo[0] : Methods(b.GetType(), name);
                if (ms.Length == 0) continue;
                any = true;
                Deliver(b, ms, arg, name);
            }
            if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>Calls the best overload with arg (.NET reflection's conversions: int widens to float, float does not narrow to int).</summary>
        internal static void Deliver(MonoBehaviour b, MethodInfo[] ms, object arg, string name)
        {
            MethodInfo zero = null, one = null, pick = null;
            foreach (var m in ms)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) zero ??= m;
                else if (ps.Length == 1)
                {
                    if (arg != null ? ps[0].ParameterType.IsInstanceOfType(arg) : !ps[0].ParameterType.IsValueType) { pick ??= m; }
                    one ??= m;
                }
            }
            pick = arg == null ? zero ?? pick ?? one : pick ?? one ?? zero;
            pick ??= ms[0];
            try { pick.Invoke(b, pick.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException)
            {
                Debug.LogError("SendMessage " + name + " has a wrong argument");
            }
        }

        /// <summary>Logs an exception as Unity does: type, message and the script's stack (reflection frames left out).</summary>
        internal static void LogException(Exception e) =>
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n')
                .Select(l => l.TrimEnd()).Where(l => l.Length > 0 && !l.Contains(" System.Reflection.") && !l.Contains(" System.RuntimeMethodHandle."))));

        /// <summary>Runs a, logging (with stack) and swallowing any exception, as Unity does around listeners.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
        }
    }
}
