/*
 * Forwards the fair UI view's WantOpenArea event, with its payload unchanged, to the application
 * dispatcher; the listener is added in OnRegister and removed in OnDestroy when View is set.
 */
using Velterel.Controller;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
	public class BaseFairMenuUIMediator : EventMediator
	{
		[Inject]
		public BaseFairMenuUIView View { get; set; }

		public override void OnRegister()
		{
            View.dispatcher.AddListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
		}

		private void OnDestroy()
		{
            if (View != null)
            {
                View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
            }
		}

        private void ViewWantOpenAreaHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
        }
	}
}
