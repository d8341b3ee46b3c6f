/*
 * Connects the main menu view to the application's global event dispatcher under StrangeIoC
 * mediation. Requests raised on the view's own dispatcher (open a mini-game or area, area changed,
 * close the game) are re-dispatched globally under the same event key with the same payload data.
 * In the other direction, global purchase success, must-enter-area and success-popup-closed events
 * are turned into direct calls on the injected view. Listeners are added in OnRegister and removed
 * in OnDestroy, so every pair must be kept matching when events are added.
 */
using Velterel.Controller;
using Velterel.Service;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velterel.View
{
    public class MainMenuMediator : EventMediator
    {
        [Inject]
        public MainMenuView View { get; set; }

        /// <summary>
        /// Runs after the view is injected, so View is available here; the first four listeners are
        /// on the view's dispatcher, the last three on the global one.
        /// </summary>
        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
            View.dispatcher.AddListener(AreaMenuEvents.AreaChanged, ViewAreaChangedHandler);
            View.dispatcher.AddListener(ScreensEvent.WantCloseGame, WantCloseGameHandler);

            dispatcher.AddListener(PurchasesServiceEvent.BuySuccess, PurchasesServiceSuccessHandler);
            dispatcher.AddListener (ScreensEvent.MustEnterArea, MustEnterAreaHandler);
            dispatcher.AddListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
        }

        void OnDestroy()
        {
            // Each removal mirrors an AddListener in OnRegister, so handlers do not outlive this
            // mediator.
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
            View.dispatcher.RemoveListener(AreaMenuEvents.AreaChanged, ViewAreaChangedHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantCloseGame, WantCloseGameHandler);

            dispatcher.RemoveListener(PurchasesServiceEvent.BuySuccess, PurchasesServiceSuccessHandler);
            dispatcher.RemoveListener(ScreensEvent.MustEnterArea, MustEnterAreaHandler);
            dispatcher.RemoveListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);

        }

        // View events
        void ViewWantOpenMiniGameHandler(IEvent payload)
        {
            // Passes only payload.data on, so global listeners receive the view's payload object
            // unchanged under the same event key.
            dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, payload.data);
        }

        void ViewWantOpenAreaHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
        }

        void ViewAreaChangedHandler(IEvent payload)
        {
            dispatcher.Dispatch(AreaMenuEvents.AreaChanged, payload.data);
        }

        void WantCloseGameHandler (IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantCloseGame, payload.data);
        }

        void PurchasesServiceSuccessHandler(IEvent payload)
        {
            // A successful purchase tells the view to refresh its purchase state.
            View.UpdatePurchaseState();
        }

        void MustEnterAreaHandler (IEvent payload) 
        {
            // A global MustEnterArea event makes the view enter the current area.
            View.EnterCurrentArea();
        }

        void PurchaseSuccessPopupClosedHandler(IEvent payload)
        {
            View.OnPurchaseSuccessPopupClosed();
        }
    }
}
