/*
 * Strange mediator that relays OutroView's two navigation events to the context dispatcher. A
 * mini-game request passes the view's payload data through unchanged. An area request ignores the
 * payload and builds a new OpenArea for the current area and the last animal index.
 */
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using strange.extensions.mediation.impl;
using Velterel.Model;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View
{
    public class OutroMediator : EventMediator
    {
        [Inject]
        public OutroView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaMenuHandler);
        }

        void OnDestroy()
        {
            // Removes the same handler methods added in OnRegister, so the view stops calling into
            // this mediator once it is destroyed.
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaMenuHandler);
        }

        private void ViewWantOpenMiniGameHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, payload.data);
		}

        private void ViewWantOpenAreaMenuHandler(IEvent payload)
        {
			dispatcher.Dispatch(ScreensEvent.WantOpenArea, new OpenArea(EnvironmentManager.GetCurrentArea(), null, null, true, null, EnvironmentManager.GetLastAnimalIndex(), true));
		}
    }
}
