// Replaces strangeioc (strange.extensions.command): written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.impl
{
    // A fresh instance runs for each dispatch of its event; the event itself is injectable as IEvent.
    public abstract class EventCommand
    {
        internal EventCommandBinder binder;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public abstract void Execute();

        // A retained command is held by its binder until Release (it usually waits for a later event).
        public void Retain()
        {
            binder.retained.Add(this);
        }

        public void Release()
        {
            binder.retained.Remove(this);
        }
    }

    public class EventCommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;

        public EventCommandBinding To<T>() where T : EventCommand
        {
            commands.Add(typeof(T));
            return this;
        }

        public EventCommandBinding Once()
        {
            once = true;
            return this;
        }
    }

    public class EventCommandBinder
    {
        private readonly Dictionary<object, EventCommandBinding> _bindings = new Dictionary<object, EventCommandBinding>();
        private readonly InjectionBinder _injectionBinder;
        internal readonly HashSet<EventCommand> retained = new HashSet<EventCommand>();

        internal EventCommandBinder(InjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public EventCommandBinding Bind(object evt)
        {
            EventCommandBinding binding;
            if (!_bindings.TryGetValue(evt, out binding))
            {
                binding = new EventCommandBinding();
                _bindings[evt] = binding;
            }
            return binding;
        }

        // Runs the commands bound to evt.type in their bound order; exceptions reach the dispatcher's caller.
        internal void Trigger(IEvent evt)
        {
            EventCommandBinding binding;
            if (!_bindings.TryGetValue(evt.type, out binding))
            {
                return;
            }
            if (binding.once)
            {
                _bindings.Remove(evt.type);
            }
            foreach (Type type in binding.commands.ToArray())
            {
                InjectionBinding eventBinding = _injectionBinder.Bind(typeof(IEvent)).ToValue(evt);
                EventCommand command;
                try
                {
                    command = (EventCommand)_injectionBinder.Create(type);
                }
                finally
                {
                    _injectionBinder.Unbind(eventBinding);
                }
                command.binder = this;
                command.Execute();
            }
        }
    }
}
