// Stand-in for UnityEngine (Unity's engine API): MonoBehaviour, its lifecycle state, coroutines and Invoke; written for this project from its callers.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_OnEnableCalled;
        [NonSerialized] internal bool m_Started;

        // Awake once on the first activation, then OnEnable/OnDisable as enabled && activeInHierarchy changes.
        internal void Refresh(bool goActive)
        {
            if (m_Destroyed) return;
            if (goActive && !m_Awoken)
            {
                m_Awoken = true;
                Engine.s_Behaviours.Add(this);
                Engine.Send(this, "Awake");
                if (m_Destroyed) return;
                goActive = m_GameObject.activeInHierarchy;
            }
            bool on = m_Awoken && goActive && enabled;
            if (on && !m_OnEnableCalled)
            {
                m_OnEnableCalled = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!on && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                Engine.Send(this, "OnDisable");
            }
            if (!goActive) Engine.StopCoroutines(this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, Time = Time.time + time }); }

        public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
    }
}
