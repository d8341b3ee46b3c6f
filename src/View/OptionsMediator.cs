/*
 * Relays the options screen's button events from the view's own dispatcher to the shared context
 * dispatcher, re-dispatching each under the same event key. OnRegister subscribes five handlers
 * and OnDestroy unsubscribes the same five, so both lists must change together when an event is
 * added or removed. Only the edit-users event carries data, and that data is passed on unchanged.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Velterel.Model;

namespace Velterel.View
{
	public class OptionsMediator : EventMediator
	{
		public OptionsMediator()
		{
		}

		[Inject]
		public OptionsView View { get; set; }

		public override void OnRegister()
		{
			// Listeners go on the view's local dispatcher. The handlers below republish on the
			// mediator's dispatcher, which is the one the rest of the application hears.
			View.dispatcher.AddListener(OptionsEvent.HomeClicked, ViewHomeClickedHandler);
			View.dispatcher.AddListener(OptionsEvent.WantResetStats, ViewWantResetStatsHandler);
			View.dispatcher.AddListener(OptionsEvent.WantChooseLanguage, ViewWantChooseLanguageHandler);
			View.dispatcher.AddListener(OptionsEvent.WantEditUsers, ViewWantEditUsersHandler);
			View.dispatcher.AddListener(PurchasesEvent.RestorePurchases, ViewRestorePurchasesHandler);
		}

		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(OptionsEvent.HomeClicked, ViewHomeClickedHandler);
			View.dispatcher.RemoveListener(OptionsEvent.WantResetStats, ViewWantResetStatsHandler);
			View.dispatcher.RemoveListener (OptionsEvent.WantChooseLanguage, ViewWantChooseLanguageHandler);
			View.dispatcher.RemoveListener(OptionsEvent.WantEditUsers, ViewWantEditUsersHandler);
			View.dispatcher.RemoveListener(PurchasesEvent.RestorePurchases, ViewRestorePurchasesHandler);
		}

		private void ViewHomeClickedHandler()
		{
			dispatcher.Dispatch(OptionsEvent.HomeClicked);
		}

		private void ViewWantResetStatsHandler()
		{
			dispatcher.Dispatch(OptionsEvent.WantResetStats);
		}

		private void ViewWantChooseLanguageHandler()
		{
			dispatcher.Dispatch(OptionsEvent.WantChooseLanguage);
		}

		private void ViewWantEditUsersHandler(IEvent payload)
		{
			dispatcher.Dispatch(OptionsEvent.WantEditUsers, payload.data);
		}

		private void ViewRestorePurchasesHandler()
		{
			dispatcher.Dispatch(PurchasesEvent.RestorePurchases);
		}
	}
}
