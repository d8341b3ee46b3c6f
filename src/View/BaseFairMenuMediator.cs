/*
 * Connects the fair view to the application dispatcher. It relays the view's mini-game choice as
 * ScreensEvent.WantOpenMiniGame and the view's save request as SaveUserData, passing each payload
 * on unchanged. When the purchase success popup closes, it tells the view to go on toward the
 * offline intro.
 */
using Velterel.Controller;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
	public class BaseFairMenuMediator : EventMediator
	{
		[Inject]
		public BaseFairMenuView View { get; set; }

		public override void OnRegister()
		{
            View.dispatcher.AddListener(FairMenuEvent.MiniGameSelected, OnMiniGameSelected);
            View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);

            dispatcher.AddListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
		}

		/// <summary>
		/// Removes the listeners added in OnRegister, checking each dispatcher owner for null
		/// first.
		/// </summary>
		private void OnDestroy()
		{
		    if (View != null)
		    {

		        View.dispatcher.RemoveListener(FairMenuEvent.MiniGameSelected, OnMiniGameSelected);
                View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
            }

            if (dispatcher != null)
            {
                dispatcher.RemoveListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
            }
		}
		
        private void OnMiniGameSelected(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, payload.data);
        }

        /// <summary>
        /// ProceedToOfflineIntro runs with its default false, so the view acts only while it is
        /// waiting for this popup.
        /// </summary>
        void PurchaseSuccessPopupClosedHandler(IEvent payload)
        {
            View.ProceedToOfflineIntro();
        }

        void OnSaveUserData(IEvent payload)
        {
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
        }
    }
}
