/*
 * Connects ConfirmLanguageView to the application's event dispatcher. It subscribes to the view's
 * Confirmed and WantOpenOptions events on registration and re-dispatches both globally. Confirmed
 * keeps the view's payload data, which is the chosen language.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;

namespace Velterel.View
{
	public class ConfirmLanguageMediator : EventMediator
	{
        [Inject]
        public ConfirmLanguageView View { get; set; }

        public override void OnRegister ()
        {
            View.dispatcher.AddListener(ConfirmLanguageEvent.Confirmed, ViewConfirmedHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenOptions, WantOpenOptionsHandler);
        }

        /// <summary>
        /// Removal uses the same handler references as OnRegister, so both listeners detach when
        /// the mediator is destroyed.
        /// </summary>
        void OnDestroy ()
        {
            View.dispatcher.RemoveListener(ConfirmLanguageEvent.Confirmed, ViewConfirmedHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenOptions, WantOpenOptionsHandler);
        }

        void ViewConfirmedHandler(IEvent payload)
        {
            dispatcher.Dispatch(ConfirmLanguageEvent.Confirmed, payload.data);
        }
        void WantOpenOptionsHandler()
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
        }
    }
}
