// Stand-in for UnityEngine.Events (Unity's engine API): UnityEvent and UnityAction, invoking their runtime listeners. Written for this project from its callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }

        public void Invoke()
        {
            foreach (var call in m_Listeners.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Listeners.ToArray()) call(arg0);
        }
    }
}
