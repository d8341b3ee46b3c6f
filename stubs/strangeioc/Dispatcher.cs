// Replaces strangeioc (strange.extensions.dispatcher): written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EventCallback(IEvent payload);

    public delegate void EmptyCallback();

    public interface IEvent
    {
        object type { get; }
        object data { get; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    internal class TmEvent : IEvent
    {
        public TmEvent(object type, object data)
        {
            this.type = type;
            this.data = data;
        }

        public object type { get; }
        public object data { get; }
    }

    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();

        // Set on a context's dispatcher only: runs the commands bound to the event (strangeioc's "triggerable").
        internal Action<IEvent> trigger;

        public void AddListener(object evt, EventCallback callback)
        {
            UpdateListener(true, evt, (Delegate)callback);
        }

        public void AddListener(object evt, EmptyCallback callback)
        {
            UpdateListener(true, evt, (Delegate)callback);
        }

        public void RemoveListener(object evt, EventCallback callback)
        {
            UpdateListener(false, evt, (Delegate)callback);
        }

        public void RemoveListener(object evt, EmptyCallback callback)
        {
            UpdateListener(false, evt, (Delegate)callback);
        }

        private void UpdateListener(bool toAdd, object evt, Delegate callback)
        {
            List<Delegate> callbacks;
            if (!_listeners.TryGetValue(evt, out callbacks))
            {
                if (!toAdd)
                {
                    return;
                }
                callbacks = new List<Delegate>();
                _listeners[evt] = callbacks;
            }
            if (!toAdd)
            {
                callbacks.Remove(callback);
            }
            else if (!callbacks.Contains(callback))
            {
                callbacks.Add(callback);
            }
        }

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        // An IEvent passed as data (a handler forwarding its payload) is unwrapped: the new event carries its data.
        public void Dispatch(object eventType, object data)
        {
            IEvent forwarded = data as IEvent;
            IEvent evt = new TmEvent(eventType, forwarded != null ? forwarded.data : data);
            if (trigger != null)
            {
                trigger(evt);
            }
            List<Delegate> callbacks;
            if (!_listeners.TryGetValue(eventType, out callbacks))
            {
                return;
            }
            foreach (Delegate callback in callbacks.ToArray())
            {
                EventCallback withEvent = callback as EventCallback;
                if (withEvent != null)
                {
                    withEvent(evt);
                }
                else
                {
                    ((EmptyCallback)callback)();
                }
            }
        }
    }
}
