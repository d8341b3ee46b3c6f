/*
 * Forwards the trivia view's close requests onto the mediator's own dispatcher. It subscribes on
 * registration, unsubscribes on destroy, and re-dispatches the same event with the same payload
 * data.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Velterel.Controller;

namespace Velterel.View
{
	public class TriviaChallengeMediator : EventMediator
	{
		public TriviaChallengeMediator ()
		{

		}

        [Inject]
        public TriviaChallengeView View
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ScreensEvent.WantCloseChallenge, WantCloseChallengeHandler);
        }

        private void OnDestroy()
        {
            View.dispatcher.RemoveListener(ScreensEvent.WantCloseChallenge, WantCloseChallengeHandler);
        }

        private void WantCloseChallengeHandler(IEvent payload)
        {
            // Re-sends the event unchanged so that listeners on the mediator's dispatcher receive
            // the view's close request.
            dispatcher.Dispatch(ScreensEvent.WantCloseChallenge, payload.data);
        }
    }
}
