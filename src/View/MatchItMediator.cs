/*
 * Mediates the MatchIt view. Shared mini-game registration is delegated to
 * BaseMiniGameMediatorLogic, which must be initialised with the view and dispatcher before
 * HandleOnRegister. The view's Reset, PieceSelected and SaveUserData events are forwarded to the
 * context. The context's Refresh event calls View.Refresh, and OnDestroy undoes both sets of
 * listeners.
 */
using strange.extensions.mediation.impl;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View.Utils;

using UnityEngine;

namespace Velterel.View {
  public class MatchItMediator : EventMediator {

    [Inject] public MatchItView View { get; set; }

		/// <summary>
		/// One helper instance per mediator, created at field initialisation so it exists before
		/// OnRegister.
		/// </summary>
		BaseMiniGameMediatorLogic _mediatorLogic = new BaseMiniGameMediatorLogic();
		public override void OnRegister() {
			// Init must come first, because HandleOnRegister works on the view and dispatcher
			// given here.
			_mediatorLogic.Init(this.View, dispatcher);
			_mediatorLogic.HandleOnRegister();
			this.View.dispatcher.AddListener(MatchItEvent.Reset, ResetHandler);
      this.View.dispatcher.AddListener(MatchItEvent.PieceSelected, PieceSelectedHandler);
			this.View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, SaveUserData);

      dispatcher.AddListener(MiniGameEvent.Refresh, RefreshGameHandler);
		}

    void OnDestroy() {
			// Shared teardown runs before the null checks below, whether or not a view was
			// injected.
			_mediatorLogic.HandleOnRemove();
      if (this.View != null) {
  			this.View.dispatcher.RemoveListener(MatchItEvent.Reset, ResetHandler);
        this.View.dispatcher.RemoveListener(MatchItEvent.PieceSelected, PieceSelectedHandler);
				this.View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, SaveUserData);
      }
			// The context listener is removed under its own null check, separate from the view's
			// listeners.
			if (dispatcher != null) {
				dispatcher.RemoveListener(MiniGameEvent.Refresh, RefreshGameHandler);
			}
		}

		private void RefreshGameHandler() {
			View.Refresh();
		}

    void ResetHandler() {
			// Reset is re-dispatched without any payload.
			dispatcher.Dispatch(MatchItEvent.Reset);
    }

    void PieceSelectedHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
        dispatcher.Dispatch(MatchItEvent.PieceSelected, payload.data);
    }

		void SaveUserData(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload) {
    dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
  }
	}
}
