// Stand-in for Unity's Instantiate (engine absent): clones a GameObject hierarchy with fresh components (constructed
// with their parameterless constructor, so field initialisers run), copies the fields Unity would serialize, and
// points references into the source hierarchy at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly StubAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneRoot(go, parent, worldStays, position, rotation, out _);
            if (original is Component comp)
            {
                CloneRoot(comp.gameObject, parent, worldStays, position, rotation, out var map);
                return (Object)map[comp];
            }
            // assets (materials, sprites, textures ...): a member-wise copy
            return CloneAsset(original);
        }

        static Object CloneAsset(Object original)
        {
            if (original is Texture2D tex) { var t = new Texture2D(tex.width, tex.height); Array.Copy(tex.m_pixels, t.m_pixels, t.m_pixels.Length); t.name = tex.name + "(Clone)"; return t; }
            if (original is Material mat) { var m = new Material(mat); m.name = mat.name + "(Clone)"; return m; }
            var type = original.GetType();
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!(t == typeof(Object) && f.Name.Contains("m_id"))) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneRoot(GameObject src, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Host.s_suppress++;
            try
            {
                clone = CloneStructure(src, null, map);
                clone.name = src.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component sc && !(sc is Transform)) CopyComponent(sc, (Component)pair.Value, map);
                var t = clone.m_transform;
                if (parent != null && !parent.m_destroyed)
                {
                    // When worldStays is set, only the world position and rotation are restored
                    // after parenting. localScale stays the source's, so world scale changes under
                    // a scaled parent. Unity's Instantiate with instantiateInWorldSpace also
                    // adjusts the scale to keep it.
                    if (worldStays) { var wp = src.m_transform.position; var wr = src.m_transform.rotation; t.SetParent(parent, false); t.position = wp; t.rotation = wr; }
                    else t.SetParent(parent, false);
                }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { Host.s_suppress--; }
            Host.UpdateActivation(clone);
            return clone;
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.m_transform is RectTransform);
            go.tag = src.tag; go.layer = src.layer; go.hideFlags = src.hideFlags; go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            var st = src.m_transform; var t = go.m_transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (st is RectTransform srt && t is RectTransform rt)
            { rt.m_anchorMin = srt.m_anchorMin; rt.m_anchorMax = srt.m_anchorMax; rt.m_sizeDelta = srt.m_sizeDelta; rt.m_pivot = srt.m_pivot; }
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            foreach (var c in src.m_components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in st.m_children) CloneStructure(ch.m_gameObject, t, map);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb && dst is Behaviour db) db.m_enabled = sb.m_enabled;
            dst.hideFlags = src.hideFlags;
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == StubAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (stub)
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        f.SetValue(dst, Copy(f.GetValue(src), map, 0, true));
                    }
                    else if (IsSerializedField(f))
                        f.SetValue(dst, Copy(f.GetValue(src), map, 0, false));
                }
            }
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, 0);
        }

        static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 8) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.Assembly == StubAssembly && t.IsValueType) return true; // Vector3, Color, Rect ...
            if (t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !t.IsAbstract;
        }

        static object Copy(object value, Dictionary<object, object> map, int depth, bool stubOwned)
        {
            // A null field of a [Serializable] class type stays null in the clone. Unity's
            // serializer, without SerializeReference, gives such a field a new instance instead.
            if (value == null) return null;
            if (value is Object uo)
            {
                if (map.TryGetValue(uo, out var mapped)) return mapped;
                return uo;
            }
            var t = value.GetType();
            // Any struct is returned as its boxed value, so reference fields inside it, such as a
            // List, an array or a class instance, are shared between the original and the clone.
            // Unity's serialization copies them instead.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (depth > 10) return null;
            if (value is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (value is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, depth + 1, stubOwned), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) nl.Add(Copy(item, map, depth + 1, stubOwned));
                return nl;
            }
            // The copy keeps the value's runtime type, so a subclass instance stays a subclass.
            // Unity, without SerializeReference, serializes by the field's declared type and would
            // give the base type.
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && (t.Assembly != typeof(object).Assembly))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch { n = RuntimeHelpers.GetUninitializedObject(t); }
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (stubOwned || IsSerializedField(f)) f.SetValue(n, Copy(f.GetValue(value), map, depth + 1, stubOwned));
                return n;
            }
            if (stubOwned && value is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = Copy(e.Value, map, depth + 1, true);
                return nd;
            }
            return value;
        }
    }
}
