/*
 * Forwards the rate-us view's WantCollectGift request to the shared dispatcher, and removes that
 * listener when the mediator is destroyed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Service;

namespace Velterel.View.Popups
{
	public class RateUsMediator : EventMediator
	{
		[Inject]
		public RateUsView View{ get; set; }

		public override void OnRegister ()
		{
			// The handler takes no parameters, so any payload on the view's event is not passed
			// on.
			View.dispatcher.AddListener(RateUsEvent.WantCollectGift, ViewWantCollectGiftHandler);
		}

		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(RateUsEvent.WantCollectGift, ViewWantCollectGiftHandler);
		}

		private void ViewWantCollectGiftHandler()
		{
			dispatcher.Dispatch(RateUsEvent.WantCollectGift);
		}

		private void ContextGiftCollectedHandler(IEvent payload)
		{
			View.SetGift((string)payload.data);
		}
	}
}
