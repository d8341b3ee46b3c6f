/*
 * Forwards the locked overlay view's close request, with its data, to the mediator's dispatcher.
 * The listener is attached on register and detached on destroy.
 */
using Velterel.Controller;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View
{
    public class LockedOverlayUIMediator : EventMediator
    {
        [Inject] public LockedOverlayUIView View {get; set;}

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.MustCloseLockedOverlay, OnMustCloseLockedOverlayHandler);
        }

        private void OnDestroy()
        {
            // The null check lets destruction pass without error when no view was injected.
            if (View != null)
            {
                View.dispatcher.RemoveListener(ScreensEvent.MustCloseLockedOverlay, OnMustCloseLockedOverlayHandler);
            }
        }

        private void OnMustCloseLockedOverlayHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.MustCloseLockedOverlay, payload.data);
        }
    }
}
