// Stand-in for UnityEngine.Events (Unity's engine API): UnityEvent and UnityAction, invoking the persistent calls a prefab serializes and then the runtime listeners. Written for this project from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // A call serialized in a prefab: a method of a component, with an optional fixed argument (a value, or an object of
    // the prefab); without one, a method that takes a parameter gets the event's own argument (a dynamic call).
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
        public Object objectArgument;

        internal void Invoke(object[] eventArgs)
        {
            if (!target) return;
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            var parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? new object[0] : !ReferenceEquals(objectArgument, null) ? new object[] { objectArgument } : argument == null ? eventArgs
                : new[] { parameters[0].ParameterType.IsEnum ? Enum.Parse(parameters[0].ParameterType, argument) : Convert.ChangeType(argument, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        protected void InvokePersistent(params object[] args)
        {
            foreach (var call in calls.ToArray()) call.Invoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in m_Listeners.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var call in m_Listeners.ToArray()) call(arg0);
        }
    }
}
