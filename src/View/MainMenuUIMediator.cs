/*
 * Relays the main menu UI view's requests to the global dispatcher under StrangeIoC mediation.
 * Collectibles, options, must-enter-area and save-user-data events raised on the view are
 * re-dispatched globally under the same key, with the payload data when the handler takes one. The
 * global success-popup-closed event is passed back to the view as a direct call. Registration
 * happens in OnRegister and removal in OnDestroy.
 */
using Velterel.Controller;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velterel.View
{
    public class MainMenuUIMediator : EventMediator
    {
        [Inject]
        public MainMenuUIView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantOpenCollectibles, ViewWantOpenCollectiblesHandler);
            // Registered with a parameterless handler, so no payload data is forwarded for
            // options.
            View.dispatcher.AddListener(ScreensEvent.WantOpenOptions, ViewWantOpenOptionsHandler);          
            View.dispatcher.AddListener(ScreensEvent.MustEnterArea, ViewMustEnterAreaHandler);
            View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
            // The only listener on the global dispatcher; it lets the view continue into an area
            // once the purchase success popup closes.
            dispatcher.AddListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
        }

        void OnDestroy()
        {
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenCollectibles, ViewWantOpenCollectiblesHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenOptions, ViewWantOpenOptionsHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenChallenge, WantOpenChallengeIntroHandler);
            View.dispatcher.RemoveListener(ScreensEvent.MustEnterArea, ViewMustEnterAreaHandler);
            View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);

            dispatcher.RemoveListener(ScreensEvent.PurchaseSuccessPopupClosed, PurchaseSuccessPopupClosedHandler);
        }

        void ViewWantOpenCollectiblesHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenCollectibles, payload.data);
        }

        void ViewWantOpenOptionsHandler()
        {
            // Dispatches with no data, matching the parameterless handler.
            dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
        }

        void WantOpenChallengeIntroHandler (IEvent Event)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenChallenge, Event.data);
        }

        void ViewMustEnterAreaHandler (IEvent Event)
        {
            // Closes the loop started by the view's ProceedIntoArea, which makes MainMenuMediator
            // call EnterCurrentArea on the main menu view.
            dispatcher.Dispatch(ScreensEvent.MustEnterArea, Event.data);
        }

        void PurchaseSuccessPopupClosedHandler(IEvent payload)
        {
            View.OnPurchaseSuccessPopupClosed();
        }

        void OnSaveUserData(IEvent payload)
        {
            // Forwards the view's save request with its payload to the global dispatcher.
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
        }
    }
}
