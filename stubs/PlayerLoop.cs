// Stand-in for Unity's player loop (engine absent): Host runs frames (Start, FixedUpdate, Update, coroutines,
// LateUpdate, end of frame), delivers lifetime messages found by name via reflection, loads registered scenes and
// tears everything down between tests. Also Time, Input, KeyCode, coroutines and yield instructions, SceneManager.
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
        // ---- state ----
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly Dictionary<string, (int index, Action build)> s_scenes = new Dictionary<string, (int, Action)>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(Object obj, double time)> s_destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<Renderer, bool> s_visible = new Dictionary<Renderer, bool>();
        static string s_currentScene;
        static string s_pendingScene;
        internal static int s_deferDepth, s_suppress;
        static bool s_inFrame, s_endOfFramePhase;
        static bool s_quit;

        /// <summary>Exceptions thrown by game code inside messages and coroutines, and Debug.LogError texts (cleared by Reset).</summary>
        public static readonly List<string> Errors = new List<string>();

        public static bool QuitRequested => s_quit;
        internal static void RequestQuit() => s_quit = true;
        public static string CurrentScene => s_currentScene;
        public static int FrameCount => Time.s_frameCount;

        // ---- scenes ----
        public static void RegisterScene(string name, int buildIndex, Action build) => s_scenes[name] = (buildIndex, build);
        public static IEnumerable<string> SceneNames => s_scenes.OrderBy(p => p.Value.index).Select(p => p.Key);
        internal static string SceneNameOf(int index) => s_scenes.FirstOrDefault(p => p.Value.index == index).Key;
        internal static int SceneIndexOf(string name) => name != null && s_scenes.TryGetValue(name, out var s) ? s.index : -1;
        internal static bool HasScene(string name) => name != null && s_scenes.ContainsKey(name);

        public static void LoadScene(string name)
        {
            if (!HasScene(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            DoLoadScene(name);
        }
        public static void LoadScene(int index)
        {
            var n = SceneNameOf(index);
            if (n == null) throw new ArgumentException("No scene registered with build index " + index);
            DoLoadScene(n);
        }
        internal static void RequestLoad(string name)
        {
            if (!HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered"); return; }
            s_pendingScene = name;
        }

        static void DoLoadScene(string name)
        {
            s_pendingScene = null;
            foreach (var root in SceneRoots.Where(r => !r.m_dontDestroy).ToList()) DestroyNow(root);
            Compact();
            s_currentScene = name;
            Time.s_levelTime = 0;
            s_deferDepth++;
            try { s_scenes[name].build?.Invoke(); }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) AwakenAll();
            SceneManager.RaiseSceneLoaded(SceneManager.GetActiveScene());
        }

        // Awake on every active component that has not had it, then OnEnable (as after a scene is deserialised).
        static void AwakenAll()
        {
            var objs = LiveSceneObjects().ToList();
            foreach (var go in objs)
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_awoken && !c.m_destroyed && c.m_gameObject == go && go.activeInHierarchy && !go.IsAsset) { c.m_awoken = true; Send(c, "Awake"); }
            foreach (var go in objs)
                foreach (var c in go.m_components.ToArray())
                    if (c is Behaviour b && b.m_awoken && b.m_enabled && !b.m_live && !b.m_destroyed && go.activeInHierarchy && !go.IsAsset) { b.m_live = true; Send(b, "OnEnable"); }
        }

        /// <summary>Live root objects: the scene's and the DontDestroyOnLoad ones (not prefabs).</summary>
        public static IEnumerable<GameObject> SceneRoots =>
            s_objects.Where(g => !g.m_destroyed && g.m_transform.m_parent == null && !g.m_isPrefabRoot).ToList();

        internal static IEnumerable<GameObject> LiveSceneObjects()
        {
            foreach (var g in s_objects.ToArray()) if (!g.m_destroyed && !g.IsAsset) yield return g;
        }
        internal static int RootIndex(GameObject go) => SceneRoots.ToList().IndexOf(go);
        internal static void RegisterObject(GameObject go) => s_objects.Add(go);
        static void Compact() => s_objects.RemoveAll(g => g.m_destroyed);

        // ---- prefabs ----
        /// <summary>Marks go (and its hierarchy) as an asset: out of the scene, never sent messages, survives scene loads.</summary>
        public static GameObject Prefab(GameObject go)
        {
            if (go.m_transform.m_parent != null) go.m_transform.SetParent(null, false);
            go.m_isPrefabRoot = true;
            foreach (var g in go.Hierarchy(true))
            {
                foreach (var c in g.m_components) c.m_live = false;
                StopAllOf(g);
            }
            return go;
        }
        /// <summary>Creates an empty prefab root (no messages are ever sent to it).</summary>
        public static GameObject NewPrefab(string name, bool rectTransform = false)
        {
            s_suppress++;
            try { var go = new GameObject(name, rectTransform); go.m_isPrefabRoot = true; return go; }
            finally { s_suppress--; }
        }

        // ---- activation ----
        internal static void UpdateActivation(GameObject root)
        {
            if (root.m_destroyed) return;
            foreach (var go in root.Hierarchy(true).ToList())
            {
                bool active = go.activeInHierarchy && !go.IsAsset;
                foreach (var c in go.m_components.ToArray())
                {
                    if (c.m_destroyed || c.m_gameObject != go) continue;
                    if (active) { if (s_suppress == 0 && s_deferDepth == 0) Activate(c); }
                    else if (c.m_live) { c.m_live = false; Send(c, "OnDisable"); }
                }
                if (!active) StopAllOf(go);
            }
        }
        static void Activate(Component c)
        {
            var go = c.m_gameObject;
            if (c.m_destroyed || go == null || !go.activeInHierarchy || go.IsAsset) return;
            if (!c.m_awoken) { c.m_awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.m_enabled && !b.m_live && !b.m_destroyed && go.activeInHierarchy) { b.m_live = true; Send(b, "OnEnable"); }
        }
        internal static void OnComponentAdded(Component c)
        {
            if (s_suppress > 0 || s_deferDepth > 0) return;
            Activate(c);
        }
        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.m_destroyed || b.m_gameObject == null || !b.m_awoken) return;
            if (b.m_enabled) { if (!b.m_live && b.m_gameObject.activeInHierarchy && !b.m_gameObject.IsAsset && s_suppress == 0) { b.m_live = true; Send(b, "OnEnable"); } }
            else if (b.m_live) { b.m_live = false; Send(b, "OnDisable"); }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            s_destroyQueue.Add((obj, Time.s_time + Math.Max(0f, delay)));
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.Hierarchy(true).ToList();
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c.m_live) { c.m_live = false; Send(c, "OnDisable"); }
                foreach (var g in all)
                {
                    StopAllOf(g);
                    foreach (var c in g.m_components.ToArray())
                        if (c.m_awoken && !(c is Transform)) Send(c, "OnDestroy");
                }
                if (go.m_transform.m_parent != null) { go.m_transform.m_parent.m_children.Remove(go.m_transform); go.m_transform.m_parent = null; }
                foreach (var g in all)
                {
                    foreach (var c in g.m_components) { c.m_destroyed = true; if (c is Renderer r) s_visible.Remove(r); }
                    g.m_destroyed = true;
                }
                foreach (var g in all) s_invokes.RemoveAll(i => i.owner.m_gameObject == g);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. Destroy the GameObject instead."); return; }
                if (comp.m_live) { comp.m_live = false; Send(comp, "OnDisable"); }
                if (comp is MonoBehaviour mb) { StopCoroutines(mb, c => true); s_invokes.RemoveAll(i => i.owner == mb); }
                if (comp.m_awoken) Send(comp, "OnDestroy");
                comp.m_gameObject?.m_components.Remove(comp);
                comp.m_destroyed = true;
                if (comp is Renderer r) s_visible.Remove(r);
            }
            else obj.m_destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition);
            s_methods[key] = m;
            return m;
        }
        internal static object Send(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return null;
            return InvokeSafely(c, m, args);
        }
        static object InvokeSafely(Component c, MethodInfo m, object[] args)
        {
            bool fixedBefore = Time.s_inFixed;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, c.GetType().Name + "." + m.Name); }
            catch (Exception e) { Report(e, c.GetType().Name + "." + m.Name); }
            finally { Time.s_inFixed = fixedBefore; }
            return null;
        }
        internal static void Report(Exception e, string where)
        {
            string text = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
            Errors.Add(text);
            Console.Error.WriteLine("[exception] " + text + Environment.NewLine + e.StackTrace);
        }
        // Calls a method by name on a component (any access); the caller sees exceptions.
        internal static object CallMethod(Component c, string name, object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) { Debug.LogError("Method '" + name + "' not found on " + c.GetType().Name); return null; }
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }
        internal static void SendMessageTo(GameObject go, string name, object[] args, bool require)
        {
            if (Object.IsNull(go)) return;
            bool found = false;
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var m = FindMethod(c.GetType(), name, args.Length) ?? (args.Length == 1 ? FindMethod(c.GetType(), name, 0) : null);
                if (m == null) continue;
                found = true;
                InvokeSafely(c, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : args);
            }
            if (!found && require) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
        }

        /// <summary>Calls a Unity message (e.g. "OnMouseDown") on every MonoBehaviour of target.</summary>
        public static void Send(GameObject target, string message, params object[] args) => SendMessageTo(target, message, args ?? Array.Empty<object>(), false);
        /// <summary>Calls OnCollisionEnter2D(Collision2D{gameObject=other}) on target's behaviours.</summary>
        public static void SendCollision(GameObject target, GameObject other)
        {
            if (Object.IsNull(target) || !target.activeInHierarchy) return;
            var col = new Collision2D(other);
            SendMessageTo(target, "OnCollisionEnter2D", new object[] { col }, false);
        }

        // ---- the frame ----
        static IEnumerable<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.IsAsset) continue;
                foreach (var c in go.m_components)
                    if (c is Behaviour b && b.m_live) list.Add(b);
            }
            return list;
        }

        public static void Frame()
        {
            if (s_inFrame) throw new InvalidOperationException("Host.Frame() called from inside a frame");
            s_inFrame = true;
            try
            {
                Time.s_frameCount++;
                Time.s_unscaledDelta = 1f / 60f;
                Time.s_delta = Time.s_unscaledDelta * Time.timeScale;
                Time.s_time += Time.s_delta;
                Time.s_unscaledTime += Time.s_unscaledDelta;
                Time.s_levelTime += Time.s_delta;
                Input.BeginFrame();

                RunStarts();

                // FixedUpdate at fixedDeltaTime steps of scaled time
                while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
                {
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixed = true;
                    try
                    {
                        foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "FixedUpdate");
                        RunCoroutines(CoPhase.Fixed);
                    }
                    finally { Time.s_inFixed = false; }
                }

                foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "Update");
                RunCoroutines(CoPhase.Normal);
                RunInvokes();
                Animation.TickAll(LiveBehaviours().OfType<Animation>());
                foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "LateUpdate");
                UpdateVisibility();
                s_endOfFramePhase = true;
                try { RunCoroutines(CoPhase.EndOfFrame); } finally { s_endOfFramePhase = false; }

                var due = s_destroyQueue.Where(d => d.time <= Time.s_time + 1e-9).ToList();
                s_destroyQueue.RemoveAll(d => d.time <= Time.s_time + 1e-9);
                foreach (var d in due) DestroyNow(d.obj);
                if (s_pendingScene != null) DoLoadScene(s_pendingScene);
                Input.EndFrame();
                Compact();
            }
            finally { s_inFrame = false; }
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        /// <summary>Runs frames until this much unscaled time has passed.</summary>
        public static void Wait(float seconds)
        {
            double end = Time.s_unscaledTime + seconds - 1e-7;
            while (Time.s_unscaledTime < end) Frame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                var pending = LiveBehaviours().Where(b => !b.m_started).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (!b.m_live || b.m_started || b.m_destroyed) continue;
                    b.m_started = true;
                    var r = Send(b, "Start");
                    if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                }
            }
        }

        static void UpdateVisibility()
        {
            foreach (var go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.IsAsset) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    if (!(c is Renderer r) || c.m_destroyed) continue;
                    bool vis = r.isVisible;
                    s_visible.TryGetValue(r, out bool was);
                    if (vis == was) continue;
                    s_visible[r] = vis;
                    SendMessageTo(go, vis ? "OnBecameVisible" : "OnBecameInvisible", Array.Empty<object>(), false);
                }
            }
        }

        // ---- coroutines ----
        internal enum CoPhase { Normal, Fixed, EndOfFrame }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner) || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_coroutines) if (c.m_owner == (object)owner && which(c)) c.m_done = true;
        }
        static void StopAllOf(GameObject go)
        {
            foreach (var c in s_coroutines) if (c.m_owner.m_gameObject == go) c.m_done = true;
        }

        static bool Ready(Coroutine co, CoPhase phase)
        {
            if (co.m_waitFor != null && !co.m_waitFor.m_done) return false;
            if (co.m_custom != null && co.m_custom.keepWaiting) return false;
            switch (phase)
            {
                case CoPhase.Fixed: return co.m_waitFixed;
                case CoPhase.EndOfFrame: return co.m_waitEndOfFrame;
                default:
                    return !co.m_waitFixed && !co.m_waitEndOfFrame && Time.s_frameCount >= co.m_resumeFrame
                        && Time.s_time >= co.m_resumeTime - 1e-7 && Time.s_unscaledTime >= co.m_resumeRealtime - 1e-7;
            }
        }

        static void RunCoroutines(CoPhase phase)
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool progressed = false;
                foreach (var co in s_coroutines.ToArray())
                {
                    if (co.m_done) continue;
                    if (Object.IsNull(co.m_owner) || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
                    if (co.m_lastFrame == Time.s_frameCount && co.m_lastPhase == phase && phase != CoPhase.Fixed && !(co.m_waitFor != null && co.m_waitFor.m_done)) continue;
                    if (!Ready(co, phase)) continue;
                    Advance(co);
                    co.m_lastFrame = Time.s_frameCount; co.m_lastPhase = phase;
                    progressed = true;
                }
                s_coroutines.RemoveAll(c => c.m_done);
                if (!progressed || phase == CoPhase.Fixed) break;
            }
        }

        static void Advance(Coroutine co)
        {
            co.m_waitFor = null; co.m_custom = null; co.m_waitFixed = false; co.m_waitEndOfFrame = false;
            co.m_resumeFrame = 0; co.m_resumeTime = 0; co.m_resumeRealtime = 0;
            co.m_lastFrame = Time.s_frameCount;
            while (true)
            {
                if (co.m_done) return;
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e, "coroutine of " + co.m_owner.GetType().Name); co.m_done = true; return; }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { co.m_done = true; return; }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case null: co.m_resumeFrame = Time.s_frameCount + 1; return;
                    case WaitForSeconds w: co.m_resumeTime = Time.s_time + w.m_Seconds; co.m_resumeFrame = Time.s_frameCount + 1; return;
                    case WaitForSecondsRealtime wr: co.m_resumeRealtime = Time.s_unscaledTime + wr.waitTime; co.m_resumeFrame = Time.s_frameCount + 1; return;
                    case WaitForEndOfFrame _:
                        if (s_endOfFramePhase) co.m_resumeFrame = Time.s_frameCount + 1; else co.m_waitEndOfFrame = true;
                        return;
                    case WaitForFixedUpdate _: co.m_waitFixed = true; return;
                    case Coroutine c: if (!c.m_done) { co.m_waitFor = c; return; } continue;
                    case CustomYieldInstruction cy: if (cy.keepWaiting) { co.m_custom = cy; return; } continue;
                    case IEnumerator e: co.m_stack.Push(e); continue;
                    case AsyncOperation _: co.m_resumeFrame = Time.s_frameCount + 1; return;
                    default: co.m_resumeFrame = Time.s_frameCount + 1; return;
                }
            }
        }

        // ---- Invoke ----
        class Invocation { public MonoBehaviour owner; public string method; public double time; public float repeat; }
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            s_invokes.Add(new Invocation { owner = owner, method = method, time = Time.s_time + Math.Max(0, delay), repeat = repeat });
        internal static void CancelInvokes(MonoBehaviour owner, string method) => s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => s_invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (Object.IsNull(inv.owner)) { s_invokes.Remove(inv); continue; }
                if (Time.s_time + 1e-7 < inv.time) continue;
                if (inv.repeat > 0) inv.time += inv.repeat; else s_invokes.Remove(inv);
                if (inv.owner.m_enabled || true) Send(inv.owner, inv.method);
            }
        }

        // ---- input ----
        /// <summary>Holds key k during the next frame (GetKeyDown true in that frame).</summary>
        public static void PressKey(KeyCode k) => Input.s_pendingKeys.Add(k);
        /// <summary>Moves the mouse; buttonDown presses the left button during the next frame.</summary>
        public static void SetMouse(Vector3 pos, bool buttonDown) => SetMouse(pos, buttonDown, 0);
        public static void SetMouse(Vector3 pos, bool buttonDown, int button)
        {
            Input.mousePosition = pos;
            if (buttonDown) Input.s_pendingButtons.Add(button);
        }

        // ---- teardown ----
        /// <summary>Destroys every object (scene, DontDestroyOnLoad and prefabs), clears the Resources registry,
        /// timers, input and SDK stand-in state; scenes stay registered.</summary>
        public static void Reset()
        {
            s_pendingScene = null;
            foreach (var root in SceneRoots.ToList()) { try { DestroyNow(root); } catch (Exception e) { Report(e, "Reset"); } }
            foreach (var g in s_objects) { g.m_destroyed = true; foreach (var c in g.m_components) c.m_destroyed = true; }
            s_objects.Clear();
            s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_visible.Clear();
            s_currentScene = null; s_quit = false; s_deferDepth = 0; s_suppress = 0;
            Time.ResetClock();
            Input.ResetAll();
            Resources.ResetRegistry();
            Random.InitState(0);
            Screen.ResetScreen();
            RenderTexture.active = null;
            Social.ResetStandIn();
            IronSource.ResetStandIn();
            Purchasing.UnityPurchasing.ResetStandIn();
            Errors.Clear();
        }
    }

    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_fixedTime, s_levelTime;
        internal static float s_delta, s_unscaledDelta;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;

        public static float time => (float)(s_inFixed ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float smoothDeltaTime => s_delta;
        public static float unscaledDeltaTime => s_inFixed ? fixedDeltaTime : s_unscaledDelta;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static float fixedTime => (float)s_fixedTime;
        public static float timeSinceLevelLoad => (float)s_levelTime;
        public static int frameCount => s_frameCount;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get => s_timeScale; set => s_timeScale = Math.Max(0f, value); }
        public static bool inFixedTimeStep => s_inFixed;
        internal static void ResetClock()
        {
            s_time = s_unscaledTime = s_fixedTime = s_levelTime = 0; s_delta = s_unscaledDelta = 0; s_frameCount = 0;
            s_inFixed = false; s_timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done, m_waitFixed, m_waitEndOfFrame;
        internal int m_resumeFrame, m_lastFrame = -1;
        internal Host.CoPhase m_lastPhase;
        internal double m_resumeTime, m_resumeRealtime;
        internal Coroutine m_waitFor;
        internal CustomYieldInstruction m_custom;
        internal Coroutine() { }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double m_end = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_end < 0) m_end = Time.s_unscaledTime + waitTime;
                if (Time.s_unscaledTime >= m_end - 1e-7) { m_end = -1; return false; }
                return true;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_p; public WaitUntil(Func<bool> predicate) { m_p = predicate; }
        public override bool keepWaiting => !m_p();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_p; public WaitWhile(Func<bool> predicate) { m_p = predicate; }
        public override bool keepWaiting => m_p();
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed { add { value?.Invoke(this); } remove { } }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_pendingButtons = new HashSet<int>();
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static HashSet<int> s_bHeld = new HashSet<int>(), s_bDown = new HashSet<int>(), s_bUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches => new Touch[0];
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static string inputString => "";
        public static bool anyKey => s_held.Count > 0 || s_bHeld.Count > 0;
        public static bool anyKeyDown => s_down.Count > 0 || s_bDown.Count > 0;
        public static bool GetKey(KeyCode key) => s_held.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 && s_bHeld.Contains(key - KeyCode.Mouse0));
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 && s_bDown.Contains(key - KeyCode.Mouse0));
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetKey(string name) => TryKey(name, out var k) && GetKey(k);
        public static bool GetKeyDown(string name) => TryKey(name, out var k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => TryKey(name, out var k) && GetKeyUp(k);
        static bool TryKey(string name, out KeyCode k) => Enum.TryParse(name?.Replace(" ", ""), true, out k);
        public static bool GetMouseButton(int button) => s_bHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_bDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => s_bUp.Contains(button);
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static void ResetInputAxes() { }

        internal static void BeginFrame()
        {
            s_up = new HashSet<KeyCode>(s_held.Where(k => !s_pendingKeys.Contains(k)));
            s_down = new HashSet<KeyCode>(s_pendingKeys);
            s_held = new HashSet<KeyCode>(s_pendingKeys);
            s_pendingKeys.Clear();
            s_bUp = new HashSet<int>(s_bHeld.Where(b => !s_pendingButtons.Contains(b)));
            s_bDown = new HashSet<int>(s_pendingButtons);
            s_bHeld = new HashSet<int>(s_pendingButtons);
            s_pendingButtons.Clear();
        }
        internal static void EndFrame() { }
        internal static void ResetAll()
        {
            s_pendingKeys.Clear(); s_pendingButtons.Clear();
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_bHeld.Clear(); s_bDown.Clear(); s_bUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_name;
        public string name => m_name;
        public int buildIndex => Host.SceneIndexOf(m_name);
        public bool isLoaded => m_name != null && m_name == Host.CurrentScene;
        public bool IsValid() => m_name != null;
        public string path => m_name == null ? "" : "Assets/Scenes/" + m_name + ".unity";
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => Host.SceneRoots.Where(g => !g.m_dontDestroy).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.m_name == b.m_name;
        public static bool operator !=(Scene a, Scene b) => a.m_name != b.m_name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene s) { try { sceneLoaded?.Invoke(s, LoadSceneMode.Single); } catch (Exception e) { Host.Report(e, "sceneLoaded"); } }
        public static int sceneCount => Host.CurrentScene == null ? 0 : 1;
        public static int sceneCountInBuildSettings => Host.SceneNames.Count();
        public static Scene GetActiveScene() => new Scene { m_name = Host.CurrentScene };
        public static Scene GetSceneByName(string name) => new Scene { m_name = Host.HasScene(name) ? name : null };
        /// <summary>Loads at the end of the current frame (the stand-in has only single-scene loading).</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var n = Host.SceneNameOf(sceneBuildIndex);
            if (n == null) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered");
            else Host.RequestLoad(n);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation(); }
    }
}
