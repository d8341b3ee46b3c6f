// Replaces strangeioc (strange.extensions.mediation): written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    // No member is called through it; it keeps this namespace, which game files import.
    public interface IView
    {
    }
}

namespace strange.extensions.mediation.impl
{
    // Registers with its context when it wakes: the nearest ContextView among its parents, else the first context.
    // Until that context has mapped its bindings the view waits in pendingViews.
    public class View : MonoBehaviour, IView
    {
        internal static readonly List<View> pendingViews = new List<View>();

        internal Mediator mediator;

        public bool registeredWithContext { get; set; }

        protected virtual void Awake()
        {
            RegisterWithContext();
        }

        protected virtual void Start()
        {
            RegisterWithContext();
        }

        protected virtual void OnDestroy()
        {
            pendingViews.Remove(this);
            Mediator removed = mediator;
            mediator = null;
            if (!ReferenceEquals(removed, null))
            {
                Destroy(removed);
            }
        }

        private void RegisterWithContext()
        {
            if (registeredWithContext || pendingViews.Contains(this))
            {
                return;
            }
            IContext context = FindContext();
            if (context == null)
            {
                pendingViews.Add(this);
            }
            else
            {
                context.AddView(this);
            }
        }

        internal IContext FindContext()
        {
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                ContextView contextView = parent.GetComponent<ContextView>();
                if (contextView != null)
                {
                    return contextView.context;
                }
            }
            return MVCSContext.firstContext;
        }
    }

    // Its dispatcher is its own (each injection of an unnamed IEventDispatcher is a new one); its mediator relays.
    public class EventView : View
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding
    {
        internal Type mediator;

        public MediationBinding To<T>() where T : Mediator
        {
            mediator = typeof(T);
            return this;
        }
    }

    public class MediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly InjectionBinder _injectionBinder;

        internal MediationBinder(InjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public MediationBinding Bind<T>()
        {
            MediationBinding binding = new MediationBinding();
            _bindings[typeof(T)] = binding;
            return binding;
        }

        // Injects the view, then adds the mediator bound to its type (or nearest bound base type) and injects it
        // with the view available under every type from the concrete one up to the bound one.
        internal void Mediate(View view)
        {
            view.registeredWithContext = true;
            _injectionBinder.Inject(view);
            Type bound = view.GetType();
            MediationBinding binding = null;
            while (bound != null && (!_bindings.TryGetValue(bound, out binding) || binding.mediator == null))
            {
                bound = bound.BaseType;
            }
            if (bound == null)
            {
                return;
            }
            Mediator mediator = (Mediator)view.gameObject.AddComponent(binding.mediator);
            view.mediator = mediator;
            List<InjectionBinding> viewBindings = new List<InjectionBinding>();
            for (Type type = view.GetType(); type != bound.BaseType; type = type.BaseType)
            {
                viewBindings.Add(_injectionBinder.Bind(type).ToValue(view));
            }
            try
            {
                _injectionBinder.Inject(mediator);
            }
            finally
            {
                foreach (InjectionBinding viewBinding in viewBindings)
                {
                    _injectionBinder.Unbind(viewBinding);
                }
            }
            mediator.OnRegister();
        }
    }
}
