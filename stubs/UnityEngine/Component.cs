// Stand-in for UnityEngine (Unity's engine API): Component and Behaviour; written for this project from its callers.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && m_GameObject != null) mb.Refresh(m_GameObject.activeInHierarchy);
            }
        }

        internal bool IsLive { get { return !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy; } }
    }
}
