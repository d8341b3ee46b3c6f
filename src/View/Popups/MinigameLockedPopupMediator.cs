/*
 * Mediator that receives the locked-minigame popup view by injection. Its methods have no
 * statements, so it adds no listeners and dispatches nothing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Velterel.Model;
using Velterel.Utils;
using Velterel.Constants;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View.Popups
{
	public class MinigameLockedPopupMediator : EventMediator 
	{

		[Inject]
		public MinigameLockedPopupView View { get; set; }

		public override void OnRegister()
		{
		}

		private void OnDestroy()
		{
		}

		private void ViewWantBuyHandler(IEvent payload)
		{
		
		}

		private void OnSuccessBuyHandler(IEvent payload)
		{
		}
	}
}
