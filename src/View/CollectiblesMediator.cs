/*
 * Relays the open-area and open-main-menu events from the collectibles view's own dispatcher to
 * the mediator's dispatcher, forwarding each payload's data unchanged.
 */
using strange.extensions.mediation.impl;
using Velterel.Controller;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View
{
    public class CollectiblesMediator : EventMediator
    {
        [Inject] public CollectiblesView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantOpenArea, ViewHomeClickedHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenMainMenu, WantOpenMainMenuHandler);
        }

        /// <summary>
        /// Removal uses the same handler references that OnRegister added, so none stay attached to
        /// the view after this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, ViewHomeClickedHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenMainMenu, WantOpenMainMenuHandler);
        }

        private void ViewHomeClickedHandler(IEvent payload)
        {
			// Only payload.data travels on; a new event is dispatched under the same event type.
			dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
        }

        private void WantOpenMainMenuHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenMainMenu, payload.data);
        }
    }
}
