/*
 * Relays the purchase-success popup's close event from the view's own dispatcher to the shared
 * context dispatcher. It uses the same ScreensEvent.PurchaseSuccessPopupClosed name, so listeners
 * outside the view learn that the popup closed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Velterel.Model;
using Velterel.Utils;
using Velterel.Constants;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;

namespace Velterel.View.Popups
{
	public class PurchaseSuccessPopupMediator : EventMediator 
	{

		[Inject]
		public PurchaseSuccessPopup View { get; set; }

		public override void OnRegister()
		{
			View.dispatcher.AddListener(Velterel.Controller.ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
		}

		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(Velterel.Controller.ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
		}

		private void PurchaseSuccessPopupClosedHandler(IEvent payload)
		{
            dispatcher.Dispatch(ScreensEvent.PurchaseSuccessPopupClosed);
		}

	}
}
