// Stand-in for UnityEngine (Unity's engine API): GameObject, its components and its active state; written for this project from its callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Engine.s_BuildingAsset;
            Attach(new Transform());
            if (!m_IsAsset) Engine.s_Objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform { get { return (Transform)m_Components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                var p = transform.m_Parent;
                return !m_IsAsset && !m_Destroyed && m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.s_Objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            var c = (Component)Cloner.CreateInstance(type);
            Attach(c);
            var mb = c as MonoBehaviour;
            if (mb != null) mb.Refresh(activeInHierarchy);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            Collect(results, false, false);
        }

        void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !m_ActiveSelf) return;
            foreach (var c in m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            if (selfOnly) return;
            foreach (var child in transform.m_Children) child.gameObject.Collect(list, includeInactive, false);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        // AddComponent<RectTransform> turns the Transform into a RectTransform that keeps the place in the tree.
        internal void ReplaceTransform(RectTransform rt)
        {
            var old = transform;
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        // Brings Awake/OnEnable/OnDisable of this tree in line with activeInHierarchy, as Unity does on activation changes.
        internal void RefreshActive()
        {
            if (m_Destroyed || Engine.s_Cloning) return;
            bool active = activeInHierarchy;
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) mb.Refresh(active);
            }
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.RefreshActive();
        }
    }
}
