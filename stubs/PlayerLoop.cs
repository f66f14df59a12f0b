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
        static readonly List<(Object obj, double time)> s_destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<Renderer, bool> s_visible = new Dictionary<Renderer, bool>();
        static string s_currentScene;
        static string s_pendingScene;
        internal static int s_deferDepth, s_suppress;
        static bool s_inFrame;
        static bool s_quit;

        /// <summary>Exceptions thrown by game code inside messages and coroutines, and Debug.LogError texts (cleared by Reset).</summary>
        public static readonly List<string> Errors = new List<string>();

        public static bool QuitRequested => s_quit;
        internal static void RequestQuit() => s_quit = true;
        public static string CurrentScene => s_currentScene;

        // ---- scenes ----
        public static void RegisterScene(string name, int buildIndex, Action build) => s_scenes[name] = (buildIndex, build);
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
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. Destroy the GameObject instead."); return; }
                if (comp.m_live) { comp.m_live = false; Send(comp, "OnDisable"); }
                if (comp is MonoBehaviour mb) StopCoroutines(mb);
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
        /// <summary>Calls OnCollisionEnter2D(Collision2D{gameObject=other}) on target's behaviours, unless either object
        /// (with its children) has no enabled collider, which Unity never lets collide; false when nothing was sent.</summary>
        public static bool SendCollision(GameObject target, GameObject other)
        {
            if (Object.IsNull(target) || !target.activeInHierarchy || Object.IsNull(other)) return false;
            if (!target.GetComponentsInChildren<Collider2D>().Any(c => c.enabled) || !other.GetComponentsInChildren<Collider2D>().Any(c => c.enabled)) return false;
            SendMessageTo(target, "OnCollisionEnter2D", new object[] { new Collision2D(other) }, false);
            return true;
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
                // Every frame advances exactly 1/60 s of unscaled time, so deltaTime is always
                // that step times timeScale, whatever the wall clock did; Unity instead measures
                // the real time elapsed between frames.
                Time.s_unscaledDelta = 1f / 60f;
                Time.s_delta = Time.s_unscaledDelta * Time.timeScale;
                Time.s_time += Time.s_delta;
                Time.s_unscaledTime += Time.s_unscaledDelta;
                Input.BeginFrame();

                RunStarts();

                // FixedUpdate at fixedDeltaTime steps of scaled time
                while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
                {
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixed = true;
                    try { foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "FixedUpdate"); Physics2D.Simulate(); }
                    finally { Time.s_inFixed = false; }
                }

                foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "Update");
                RunCoroutines();
                Animation.TickAll(LiveBehaviours().OfType<Animation>());
                foreach (var b in LiveBehaviours()) if (b.m_live && b.m_started) Send(b, "LateUpdate");
                UpdateVisibility();

                var due = s_destroyQueue.Where(d => d.time <= Time.s_time + 1e-9).ToList();
                s_destroyQueue.RemoveAll(d => d.time <= Time.s_time + 1e-9);
                foreach (var d in due) DestroyNow(d.obj);
                if (s_pendingScene != null) DoLoadScene(s_pendingScene);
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
                    if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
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
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner) || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_coroutines) if (c.m_owner == (object)owner) c.m_done = true;
        }
        static void StopAllOf(GameObject go)
        {
            foreach (var c in s_coroutines) if (c.m_owner.m_gameObject == go) c.m_done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_waitFor != null && !co.m_waitFor.m_done) return false;
            return Time.s_frameCount >= co.m_resumeFrame && Time.s_time >= co.m_resumeTime - 1e-7;
        }

        static void RunCoroutines()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool progressed = false;
                foreach (var co in s_coroutines.ToArray())
                {
                    if (co.m_done) continue;
                    if (Object.IsNull(co.m_owner) || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
                    if (co.m_lastFrame == Time.s_frameCount && !(co.m_waitFor != null && co.m_waitFor.m_done)) continue;
                    if (!Ready(co)) continue;
                    Advance(co);
                    progressed = true;
                }
                s_coroutines.RemoveAll(c => c.m_done);
                if (!progressed) break;
            }
        }

        static void Advance(Coroutine co)
        {
            co.m_waitFor = null;
            co.m_resumeFrame = 0; co.m_resumeTime = 0;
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
                    case Coroutine c: if (!c.m_done) { co.m_waitFor = c; return; } continue;
                    case IEnumerator e: co.m_stack.Push(e); continue;
                    default: co.m_resumeFrame = Time.s_frameCount + 1; return;
                }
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
        /// <summary>Sets an input axis (e.g. "Mouse ScrollWheel") for the next frame.</summary>
        public static void SetAxis(string axis, float value) => Input.s_pendingAxes[axis] = value;

        // ---- teardown ----
        /// <summary>Destroys every object (scene, DontDestroyOnLoad and prefabs), clears the Resources registry,
        /// timers, input and SDK stand-in state; scenes stay registered.</summary>
        public static void Reset()
        {
            s_pendingScene = null;
            foreach (var root in SceneRoots.ToList()) { try { DestroyNow(root); } catch (Exception e) { Report(e, "Reset"); } }
            foreach (var g in s_objects) { g.m_destroyed = true; foreach (var c in g.m_components) c.m_destroyed = true; }
            s_objects.Clear();
            s_coroutines.Clear(); s_destroyQueue.Clear(); s_visible.Clear();
            s_currentScene = null; s_quit = false; s_deferDepth = 0; s_suppress = 0;
            Time.ResetClock();
            Input.ResetAll();
            Resources.ResetRegistry();
            Random.InitState(0);
            RenderTexture.active = null;
            Social.ResetStandIn();
            IronSource.ResetStandIn();
            Purchasing.UnityPurchasing.ResetStandIn();
            SceneManager.ClearSceneLoaded();
            Errors.Clear();
        }
    }

    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_delta, s_unscaledDelta;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;

        public static float time => (float)(s_inFixed ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Returns the current frame's delta unchanged, whereas Unity's smoothDeltaTime is smoothed
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime => s_delta;
        public static float unscaledDeltaTime => s_inFixed ? fixedDeltaTime : s_unscaledDelta;
        public static int frameCount => s_frameCount;
        public static float timeScale { get => s_timeScale; set => s_timeScale = Math.Max(0f, value); }
        internal static void ResetClock()
        {
            s_time = s_unscaledTime = s_fixedTime = 0; s_delta = s_unscaledDelta = 0; s_frameCount = 0;
            s_inFixed = false; s_timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_resumeFrame, m_lastFrame = -1;
        internal double m_resumeTime;
        internal Coroutine m_waitFor;
        internal Coroutine() { }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_pendingButtons = new HashSet<int>();
        internal static readonly Dictionary<string, float> s_pendingAxes = new Dictionary<string, float>();
        static Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
        static HashSet<int> s_bHeld = new HashSet<int>(), s_bDown = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always an empty array in this stub, so touch input never occurs; Unity returns the
        /// touches active during the current frame.
        /// </summary>
        public static Touch[] touches => new Touch[0];
        public static bool GetKey(KeyCode key) => s_held.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 && s_bHeld.Contains(key - KeyCode.Mouse0));
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 && s_bDown.Contains(key - KeyCode.Mouse0));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void BeginFrame()
        {
            s_down = new HashSet<KeyCode>(s_pendingKeys);
            // A key or mouse button queued by PressKey or SetMouse is both down and held for one
            // frame only, so GetKey turns false again on the following frame; in Unity GetKey
            // stays true for as long as the key is physically held.
            s_held = new HashSet<KeyCode>(s_pendingKeys);
            s_pendingKeys.Clear();
            s_bDown = new HashSet<int>(s_pendingButtons);
            s_bHeld = new HashSet<int>(s_pendingButtons);
            s_pendingButtons.Clear();
            // Axis values likewise last a single frame, and GetAxis reads 0 for any name not set
            // for this frame, whereas Unity throws an ArgumentException for an axis that is not
            // set up in the input settings.
            s_axes = new Dictionary<string, float>(s_pendingAxes);
            s_pendingAxes.Clear();
        }
        internal static void ResetAll()
        {
            s_pendingKeys.Clear(); s_pendingButtons.Clear(); s_pendingAxes.Clear(); s_axes.Clear();
            s_held.Clear(); s_down.Clear(); s_bHeld.Clear(); s_bDown.Clear();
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
        public static bool operator ==(Scene a, Scene b) => a.m_name == b.m_name;
        public static bool operator !=(Scene a, Scene b) => a.m_name != b.m_name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene is built and its objects got Awake/OnEnable (before Start).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// The event always reports LoadSceneMode.Single, even when an Additive load was requested;
        /// in Unity it reports the mode that was actually used.
        /// </summary>
        internal static void RaiseSceneLoaded(Scene s) { try { sceneLoaded?.Invoke(s, LoadSceneMode.Single); } catch (Exception e) { Host.Report(e, "sceneLoaded"); } }
        internal static void ClearSceneLoaded() => sceneLoaded = null;
        public static Scene GetActiveScene() => new Scene { m_name = Host.CurrentScene };
        /// <summary>Loads at the end of the current frame (the stand-in has only single-scene loading).</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        /// <summary>
        /// The mode argument is ignored, so an Additive load replaces the current scene exactly as
        /// Single does; in Unity an Additive load keeps the scenes that are already open.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var n = Host.SceneNameOf(sceneBuildIndex);
            if (n == null) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered");
            else Host.RequestLoad(n);
        }
    }
}
