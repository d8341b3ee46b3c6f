// Stand-in for UnityEngine (Unity's engine API): Object with Unity's null semantics, Instantiate (deep copy) and Destroy; written for this project from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        // The active loaded objects of type T (used by the host, as Unity's FindObjectsOfType).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T self) found.Add(self);
                foreach (var c in go.m_Components) if (c is T t && !IsNull(c)) found.Add(t);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // No scene is ever unloaded here (LoadScene only logs), so every object already stays.
        public static void DontDestroyOnLoad(Object target) { }
    }

    // Instantiate: copies a GameObject tree with its components' serialized fields, remapping references inside the tree.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (IsNullOrDestroyed(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceComparer.Instance);
            Engine.s_Cloning = true;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                root.name = srcGo.name + "(Clone)";
                Transform rt = root.transform, st = srcGo.transform;
                if (parent != null) rt.SetParent(parent, false);
                if (parent == null || worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            finally
            {
                Engine.s_Cloning = false;
            }
            root.RefreshActive();
            return (Object)map[original];
        }

        static bool IsNullOrDestroyed(Object o) { return Object.IsNull(o); }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform) go.ReplaceTransform(new RectTransform());
                    copy = go.transform;
                }
                else
                {
                    copy = (Component)CreateInstance(c.GetType());
                    go.Attach(copy);
                }
                map[c] = copy;
            }
            foreach (var child in src.transform.m_Children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static object CreateInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Engine (stand-in) types keep all their fields; game types follow Unity's serialization rules.
        internal static bool IsEngineType(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n == "TextMeshPro";
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (IsEngineType(f.DeclaringType)) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return IsSerializableClass(t) || IsEngineType(t);
        }

        static bool IsSerializableClass(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : v;
            }
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (IsSerializableClass(t) && !typeof(Delegate).IsAssignableFrom(t))
            {
                var copy = CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
