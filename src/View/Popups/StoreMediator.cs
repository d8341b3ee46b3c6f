using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Velterel.Service;

namespace Velterel.View.Popups
{
	public class StoreMediator : EventMediator
	{
		[Inject]
		public StoreView View { get; set; }

		public override void OnRegister()
		{
			View.dispatcher.AddListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
			dispatcher.AddListener(PurchasesServiceEvent.BuySuccess, BuySuccessHandler);
		}

		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
			dispatcher.RemoveListener(PurchasesServiceEvent.BuySuccess, BuySuccessHandler);
		}

		private void ViewWantBuyHandler(IEvent payload)
		{
			dispatcher.Dispatch(PurchasesEvent.WantBuy, payload.data);
		}

		private void BuySuccessHandler(IEvent payload)
		{
			View.OnPackBought((string)payload.data);
		}
	}
}
