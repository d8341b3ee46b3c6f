/*
 * Connects OfflineView to the app dispatcher. Shared mini-game mediator logic is set up on
 * register, and the view's GoToFairMenu and SaveUserData events are forwarded. GoToFairMenu
 * becomes a request to reopen the current area at the last animal index. Both listeners are
 * removed on destroy.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Velterel.Model;
using Velterel.Service;
using Velterel.Constants;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;

namespace Velterel.View
{
	public class OfflineMediator : EventMediator
	{
		private BaseMiniGameMediatorLogic _mediatorLogic = new BaseMiniGameMediatorLogic();

		[Inject]
		public OfflineView View { get; set; }

		public override void OnRegister()
		{
			this._mediatorLogic.Init(this.View, this.dispatcher);
			this._mediatorLogic.HandleOnRegister();
			this.View.dispatcher.AddListener(MiniGameEvent.GoToFairMenu, this.FinishGame);
			this.View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, this.OnSaveUserData);
		}

        private void OnDestroy()
        {
			this.View.dispatcher.RemoveListener(MiniGameEvent.GoToFairMenu, this.FinishGame);
			this.View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, this.OnSaveUserData);
			this._mediatorLogic.HandleOnRemove();
		}

        private void FinishGame(IEvent payload)
		{
            // Reached when OfflineView.FinishGame dispatches GoToFairMenu on the view's
            // dispatcher.
            this.dispatcher.Dispatch(ScreensEvent.WantOpenArea, new ScreensEventPayloads.OpenArea(EnvironmentManager.GetCurrentArea(), null, null, true, null, EnvironmentManager.GetLastAnimalIndex()));
		}

		private void OnSaveUserData()
		{
			this.dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
		}
	}
}
