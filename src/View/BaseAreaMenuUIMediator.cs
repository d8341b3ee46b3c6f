/*
 * Relays the area menu view's own dispatcher events onto the mediator's dispatcher, so the rest of
 * the app receives home, collectibles, save-user-data and animal-viewed requests. Listeners are
 * added in OnRegister and removed in OnDestroy. HomeClicked becomes WantOpenMainMenu and
 * CollectiblesClicked becomes MustOpenCollectibles. SaveUserData and AnimalViewed are sent again
 * under the same key, with the incoming event as the payload.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;

namespace Velterel.View
{

    public class BaseAreaMenuUIMediator : EventMediator
    {
        [Inject]
        public BaseAreaMenuUIView View { get; set; }

        public override void OnRegister()
        {
            this.View.dispatcher.AddListener(AreaMenuEvents.HomeClicked, OnHomeClicked);
            this.View.dispatcher.AddListener(AreaMenuEvents.CollectiblesClicked, OnCollectiblesClicked);
            this.View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
            this.View.dispatcher.AddListener(ChallengeEvent.AnimalViewed, OnAnimalViewed);
        }

        private void OnDestroy()
        {
            // The view or its dispatcher may already be gone when this object is destroyed, and
            // then removal is skipped.
            if (View != null && this.View.dispatcher != null)
            {
                this.View.dispatcher.RemoveListener(AreaMenuEvents.HomeClicked, OnHomeClicked);
                this.View.dispatcher.RemoveListener(AreaMenuEvents.CollectiblesClicked, OnCollectiblesClicked);
                this.View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
                this.View.dispatcher.RemoveListener(ChallengeEvent.AnimalViewed, OnAnimalViewed);
            }
        }

        private void OnHomeClicked()
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenMainMenu);
        }

        /// <summary>
        /// The whole incoming event is passed on as the payload, not unwrapped.
        /// </summary>
        private void OnCollectiblesClicked(IEvent Event)
        {
            dispatcher.Dispatch(ScreensEvent.MustOpenCollectibles, Event);
        }

        private void OnSaveUserData(IEvent Event)
        {
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData, Event);
        }

        private void OnAnimalViewed(IEvent Event)
        {
            dispatcher.Dispatch(ChallengeEvent.AnimalViewed, Event);
        }
    }
}
