/*
 * Relays purchase, mini-game and social-share requests from the collectibles UI view to the
 * mediator's dispatcher, passing each payload's data along. Listeners are attached on register and
 * detached on destroy, and the purchases model is saved at that point too.
 */
using strange.extensions.mediation.impl;
using Velterel.Controller;
using Velterel.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Service;

namespace Velterel.View
{
    public class CollectiblesUIMediator : EventMediator
    {
        [Inject] public CollectiblesUIView View { get; set; }
        [Inject] public IPurchasesModel PurchasesModel {get; set;}

        public override void OnRegister()
        {
            View.dispatcher.AddListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.AddListener(SocialFeaturesEvent.SocialShare, SocialFeaturesShareHandler);
        }

        private void OnDestroy()
        {
            // Saving runs before the listeners are removed, on every destruction of this
            // mediator's object, whether or not a purchase happened.
            PurchasesModel.Save();
            View.dispatcher.RemoveListener(PurchasesEvent.WantBuy, ViewWantBuyHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenMiniGame, ViewWantOpenMiniGameHandler);
            View.dispatcher.RemoveListener(SocialFeaturesEvent.SocialShare, SocialFeaturesShareHandler);
        }

        /// <summary>
        /// Re-dispatches under the same event type, so the view's request and the application-level
        /// event share one key.
        /// </summary>
        private void ViewWantBuyHandler(IEvent payload)
        {
            dispatcher.Dispatch(PurchasesEvent.WantBuy, payload.data);
        }

        private void ViewWantOpenMiniGameHandler(IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, payload.data);
        }

        private void SocialFeaturesShareHandler(IEvent payload)
        {
            dispatcher.Dispatch(SocialFeaturesEvent.SocialShare, payload.data);
        }
    }
}
