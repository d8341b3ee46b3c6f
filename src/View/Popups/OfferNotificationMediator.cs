/*
 * Connects the offer popup to the purchase flow. It re-dispatches the view's WantBuy request, with
 * its data, on the shared dispatcher. When the purchase service reports BuySuccess, it passes the
 * bought pack ID to the view.
 */
using Velterel.Service;
using Velterel.Model;

namespace Velterel.View.Popups
{
	public class OfferNotificationMediator : strange.extensions.mediation.impl.EventMediator
	{

		[Inject]
		public OfferNotificationView View { get; set; }

		public override void OnRegister()
		{
			View.dispatcher.AddListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
			dispatcher.AddListener(PurchasesServiceEvent.BuySuccess, OnSuccessBuyHandler);
		}

		void OnDestroy()
		{
			View.dispatcher.RemoveListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
			dispatcher.RemoveListener(PurchasesServiceEvent.BuySuccess, OnSuccessBuyHandler);
		}

		private void ViewWantBuyHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
		{
			dispatcher.Dispatch(PurchasesEvent.WantBuy, payload.data);
		}

		private void OnSuccessBuyHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
		{
			// payload.data must be the pack ID string, because a cast from any other type throws.
			View.OnPackBought((string)payload.data);
		}
	}
}
