/*
 * Forwards GameCoverView's Finished event to the application dispatcher, listening from
 * registration until the mediator is destroyed; the event carries no payload.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View
{

    public class GameCoverMediator : EventMediator
    {
        [Inject]
        public GameCoverView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(GameCoverEvent.Finished, ViewFinishedHandler);
        }

        void OnDestroy()
        {
            View.dispatcher.RemoveListener(GameCoverEvent.Finished, ViewFinishedHandler);
        }

        void ViewFinishedHandler()
        {
            dispatcher.Dispatch(GameCoverEvent.Finished);
        }
    }
}
