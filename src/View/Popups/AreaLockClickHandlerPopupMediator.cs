/*
 * Mediator with the area-lock click handler popup view injected; its register, destroy and buy
 * handlers are all empty.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View.Popups
{
	public class AreaLockClickHandlerPopupMediator : EventMediator
    {

        [Inject]
        public AreaLockClickHandlerPopupView View{ get; set; }

		public override void OnRegister()
		{
		}    

		void OnDestroy()
		{
		}

		void ViewWantBuyHandler(IEvent payload)
		{
		}

        void OnSuccessBuyHandler(IEvent payload)
		{
		}
    }
}
