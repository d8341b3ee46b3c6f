/*
 * Strange mediator for a challenge view. It re-dispatches the view's WantCloseChallenge on the
 * shared dispatcher and passes MustHideChallenge data to the view's HideChallenge.
 */
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using strange.extensions.mediation.impl;


namespace Velterel.View
{
    public class ChallengeBaseMediator : EventMediator
    {
        [Inject]
        public ChallengeBaseView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantCloseChallenge, OnCloseHandler);
            dispatcher.AddListener(ChallengeEvent.MustHideChallenge, OnHideHandler);
        }

        private void OnDestroy()
        {
            // Both removals sit inside the View check, so the global MustHideChallenge listener is
            // also left in place when View is null.
            if (View != null)
            {
                View.dispatcher.RemoveListener(ScreensEvent.WantCloseChallenge, OnCloseHandler);
                dispatcher.RemoveListener(ChallengeEvent.MustHideChallenge, OnHideHandler);
            }
        }

        private void OnHideHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            View.HideChallenge(payload.data);
        }

        private void OnCloseHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.Dispatch(ScreensEvent.WantCloseChallenge, payload.data);
        }
    }
}
