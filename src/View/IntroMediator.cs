/*
 * Forwards the Intro view's WantOpenMiniGame and WantBuy events to the context dispatcher under
 * the same names. Listeners are added on register and removed on destroy.
 */
using strange.extensions.mediation.impl;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View.Utils;

using UnityEngine;

namespace Velterel.View {
  public class IntroMediator : EventMediator {

    [Inject] public Intro View { get; set; }
		public override void OnRegister() {
      this.View.dispatcher.AddListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
      this.View.dispatcher.AddListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
		}

    private void OnDestroy() {
			this.View.dispatcher.RemoveListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
      this.View.dispatcher.RemoveListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
		}

    void ViewWantOpenMiniGameHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
        // payload.data is passed through unchanged.
        dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, payload.data);
    }

    void ViewWantBuyHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
        dispatcher.Dispatch(PurchasesEvent.WantBuy, payload.data);
    }
	}
}
