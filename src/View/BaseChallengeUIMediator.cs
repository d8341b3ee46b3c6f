/*
 * Relays events between a challenge screen's view and the context dispatcher. Three view events
 * (hide request, open collectibles, open area) are re-dispatched under the same name with the same
 * data. The context's MustHideChallenge is turned into ScreensEvent.WantCloseChallenge. Listeners
 * are added in OnRegister and removed in OnDestroy.
 */
using strange.extensions.mediation.impl;
using Velterel.Controller;
using Velterel.Model;

namespace Velterel.View {
  public class BaseChallengeUIMediator : EventMediator {

    [Inject]
		public BaseChallengeUIView View { get; set; }

    public override void OnRegister() {
			this.View.dispatcher.AddListener(ChallengeEvent.WantHideChallenge, OnCloseHandler);
      this.View.dispatcher.AddListener(ScreensEvent.WantOpenCollectibles, OnOpenCollectiblesHandler);
			this.dispatcher.AddListener(ChallengeEvent.MustHideChallenge, OnHideHandler);
			this.View.dispatcher.AddListener(ScreensEvent.WantOpenArea, OnWantOpenAreaHandler);
		}

    void OnDestroy() {
      // The listener on the context dispatcher is also removed only inside this check, so it is
      // removed only when a view was injected.
      if (this.View != null) {
  			this.View.dispatcher.RemoveListener(ChallengeEvent.WantHideChallenge, OnCloseHandler);
        this.View.dispatcher.RemoveListener(ScreensEvent.WantOpenCollectibles, OnOpenCollectiblesHandler);
				this.dispatcher.RemoveListener(ChallengeEvent.MustHideChallenge, OnHideHandler);
				this.View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, OnWantOpenAreaHandler);
      }
		}

		private void OnCloseHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
      dispatcher.Dispatch(ChallengeEvent.WantHideChallenge, payload.data);
		}

    private void OnOpenCollectiblesHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
      dispatcher.Dispatch(ScreensEvent.WantOpenCollectibles, payload.data);
		}

		/// <summary>
		/// The incoming event name is not reused: MustHideChallenge goes back out as
		/// WantCloseChallenge, carrying the same data.
		/// </summary>
		private void OnHideHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
			dispatcher.Dispatch(ScreensEvent.WantCloseChallenge, payload.data);
		}

		private void OnWantOpenAreaHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
	    	dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
	  	}
	}
}
