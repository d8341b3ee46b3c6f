/*
 * Helper for a mini-game UI mediator: it listens for WantOpenArea on the view's dispatcher and
 * sends it on to the shared dispatcher. Init must run before both HandleOnRegister and
 * HandleOnRemove. Neither method checks for null, so calling them before Init throws.
 */
using Velterel.Controller;
using Velterel.View.Components;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velterel.View
{
    public class BaseMiniGameUIMediatorLogic
    {
        private EventView _view;
        private IEventDispatcher _dispatcher;

        public void Init(EventView view, IEventDispatcher dispatcher)
        {
            _view = view;
            _dispatcher = dispatcher;
        }

        public void HandleOnRegister()
        {
            _view.dispatcher.AddListener(ScreensEvent.WantOpenArea, WantOpenArea);
        }

        public void HandleOnRemove()
        {
            _view.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, WantOpenArea);
        }

        private void WantOpenArea(IEvent payload)
        {
            // The outgoing event's data is the received IEvent object.
            _dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload);
        }
    }
}
