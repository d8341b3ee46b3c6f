// Replaces strangeioc (strange.extensions.context): written for this project from its callers in src/.
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER
    }

    public enum ContextEvent
    {
        START
    }

    public interface IContext
    {
        void AddView(object view);
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        // Set by the MVCSContext constructor (AppContextView assigns the same context again afterwards).
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }

    // Constructing the context starts it: core bindings, mapBindings(), waiting views mediated, then ContextEvent.START.
    public abstract class MVCSContext : IContext
    {
        internal static MVCSContext firstContext;

        private bool _mapped;

        public MVCSContext(MonoBehaviour view)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            ContextView contextView = view as ContextView;
            if (contextView != null)
            {
                contextView.context = this;
            }
            injectionBinder = new InjectionBinder();
            commandBinder = new EventCommandBinder(injectionBinder);
            mediationBinder = new MediationBinder(injectionBinder);
            EventDispatcher contextDispatcher = new EventDispatcher();
            contextDispatcher.trigger = commandBinder.Trigger;
            dispatcher = contextDispatcher;
            injectionBinder.Bind<IEventDispatcher>().ToValue(contextDispatcher).ToName(ContextKeys.CONTEXT_DISPATCHER);
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
            injectionBinder.Bind<GameObject>().ToValue(view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            mapBindings();
            _mapped = true;
            foreach (View waiting in View.pendingViews.ToArray())
            {
                if (waiting != null && waiting.FindContext() == this)
                {
                    View.pendingViews.Remove(waiting);
                    mediationBinder.Mediate(waiting);
                }
            }
            dispatcher.Dispatch(ContextEvent.START);
        }

        public InjectionBinder injectionBinder { get; private set; }

        public MediationBinder mediationBinder { get; private set; }

        public EventCommandBinder commandBinder { get; private set; }

        // The context dispatcher: its events also run the commands bound in commandBinder.
        public IEventDispatcher dispatcher { get; private set; }

        protected abstract void mapBindings();

        public void AddView(object view)
        {
            View added = (View)view;
            if (!_mapped)
            {
                View.pendingViews.Add(added);
                return;
            }
            mediationBinder.Mediate(added);
        }

        public void OnRemove()
        {
            if (firstContext == this)
            {
                firstContext = null;
            }
        }
    }
}
