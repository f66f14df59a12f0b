// Stand-in for Unity's object model (engine absent): UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, plus the attributes SerializeField/HideInInspector. Lifetime messages
// are delivered by the player loop in Host (PlayerLoop.cs); cloning for Instantiate is in Cloner (Cloning.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && IsNull(this));
        public override int GetHashCode() => m_id;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Host.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Host.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored, so this call acts like the one-argument form. In
        /// Unity, destroying an asset without that flag set is refused with an error.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Host.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // Unity acts only on root objects and warns when given a child. Here, a child or one
            // of its components marks the root of its hierarchy instead.
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, position, rotation);

    }

    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPrefabRoot;
        internal bool m_dontDestroy;
        string m_tag = "Untagged";
        /// <summary>
        /// Any int is stored here. Unity's layer setter accepts only 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components)
            : this(name, components != null && components.Any(t => typeof(RectTransform).IsAssignableFrom(t)))
        {
            if (components == null) return;
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Host.RegisterObject(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored here, and null becomes "Untagged". Unity throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        public bool CompareTag(string t) => m_tag == t;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (var t = m_transform; t != null; t = t.m_parent) if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
        internal bool IsAsset
        {
            get { var t = m_transform; while (t.m_parent != null) t = t.m_parent; return t.m_gameObject.m_isPrefabRoot; }
        }
        internal GameObject Root { get { var t = m_transform; while (t.m_parent != null) t = t.m_parent; return t.m_gameObject; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            Host.UpdateActivation(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (m_destroyed) throw new MissingReferenceException("AddComponent on a destroyed GameObject " + name);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (typeof(RectTransform).IsAssignableFrom(type)) EnsureRectTransform();
                return m_transform;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("Cannot add component of type " + type);
            if (NeedsRectTransform(type)) EnsureRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Host.OnComponentAdded(c);
            return c;
        }
        internal static bool NeedsRectTransform(Type t) =>
            typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || typeof(CanvasRenderer).IsAssignableFrom(t);

        internal void EnsureRectTransform()
        {
            if (m_transform is RectTransform) return;
            var old = m_transform;
            var rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition; rt.m_localRotation = old.m_localRotation; rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (var ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
        }

        public T GetComponent<T>() { foreach (var c in m_components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => m_components.Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in Hierarchy(includeInactive)) { var c = go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (var go in Hierarchy(includeInactive)) { var c = go.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Hierarchy(includeInactive).SelectMany(g => g.m_components.OfType<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Hierarchy(includeInactive).SelectMany(g => g.m_components.Where(type.IsInstanceOfType)).ToArray();
        // This object and its descendants, depth first; inactive ones (and their subtrees) only if asked.
        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            var stack = new Stack<Transform>();
            stack.Push(m_transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!includeInactive && !t.m_gameObject.m_activeSelf) continue;
                yield return t.m_gameObject;
                for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Host.SendMessageTo(this, methodName, value == null ? Array.Empty<object>() : new[] { value }, options == SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            foreach (var go in Host.LiveSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    if (go.PathMatches(name)) return go;
                }
                else if (go.name == name) return go;
            }
            return null;
        }
        bool PathMatches(string path)
        {
            bool absolute = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            var t = m_transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.m_gameObject.name != parts[i]) return false;
                t = t.m_parent;
            }
            return !absolute || t == null;
        }
        /// <summary>
        /// An unknown tag just yields an empty array here. Unity throws for a tag that is not
        /// defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.LiveSceneObjects().Where(g => g.activeInHierarchy && g.m_tag == tag).ToArray();
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        // lifetime state kept by Host
        internal bool m_awoken, m_live, m_started;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name
        {
            get => m_gameObject != null ? m_gameObject.name : base.name;
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.CompareTag(t);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_gameObject.GetComponentsInChildren(type, includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; Host.OnEnabledChanged(this); }
        }
        public bool isActiveAndEnabled => m_enabled && m_live;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        /// <summary>
        /// Enumerates a copy of the child list taken when foreach starts, so re-parenting children
        /// inside the loop still visits each of them. Unity's enumerator reads the live list by
        /// index, so detaching a child during the loop skips the one after it.
        /// </summary>
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.m_destroyed) p = null;
            if (p == m_parent) return;
            for (var a = p; a != null; a = a.m_parent)
                if (a == this) { Debug.LogError("SetParent: a transform cannot become a child of itself or of its descendants"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = m_gameObject.activeInHierarchy, wasAsset = m_gameObject.IsAsset;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null)
                {
                    var ps = p.lossyScale;
                    m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                else m_localScale = ws;
            }
           
            if (wasActive != m_gameObject.activeInHierarchy || wasAsset != m_gameObject.IsAsset) Host.UpdateActivation(m_gameObject);
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public int GetSiblingIndex() => m_parent == null ? Host.RootIndex(m_gameObject) : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here. Unity reorders root objects within the scene
            // instead.
            if (m_parent == null) return;
            var l = m_parent.m_children; l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f), m_pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        // The stand-in keeps the anchored position in localPosition.xy (no layout pass).
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_localPosition.x, m_localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, m_localPosition.z);
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot);
            set
            {
                var d = value - offsetMax;
                m_sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, m_pivot);
            }
        }
        public Rect rect
        {
            get
            {
                var pr = m_parent as RectTransform;
                float w = m_sizeDelta.x, h = m_sizeDelta.y;
                if (pr != null) { var p = pr.rect; w += p.width * (m_anchorMax.x - m_anchorMin.x); h += p.height * (m_anchorMax.y - m_anchorMin.y); }
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }
    }

    // ---- attributes (markers; SerializeField/NonSerialized drive Instantiate's field copy) ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

