/*
 * Relays the view's Finished event to the context-wide dispatcher, adding the listener on
 * registration and removing it when the object is destroyed.
 */
using strange.extensions.mediation.impl;

namespace Velterel.View
{
    public class TutorialUIMediator : EventMediator
    {
        [Inject] public TutorialUIView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(TutorialEvent.Finished, ViewFinishedHandler);
        }

        void OnDestroy()
        {
            View.dispatcher.RemoveListener(TutorialEvent.Finished, ViewFinishedHandler);
        }

        private void ViewFinishedHandler()
        {
            dispatcher.Dispatch(TutorialEvent.Finished);
        }
    }
}
