/*
 * Relays the view's skip, choose, users-changed and open-options events to the application
 * dispatcher under the same event keys. Listeners are added when the mediator registers and
 * removed when its object is destroyed. The choose event passes its payload's data, the chosen
 * user, on unchanged.
 */
using Velterel.Controller;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
    public class ChooseUserMediator : EventMediator
    {
        [Inject] public ChooseUserView View { get; set; }

        public override void OnRegister()
        {
            View.dispatcher.AddListener(ChooseUserEvent.Skiped, ViewSkipedHandler);
            View.dispatcher.AddListener(ChooseUserEvent.Choosed, ViewChoosedHandler);
            View.dispatcher.AddListener(ChooseUserEvent.UsersChanged, ViewUsersChangedHandler);
            View.dispatcher.AddListener(ScreensEvent.WantOpenOptions, WantOpenOptionsHandler);
        }

        /// <summary>
        /// Removes exactly the four listeners that OnRegister added, so the view's dispatcher keeps
        /// no handlers belonging to a destroyed mediator.
        /// </summary>
        private void OnDestroy()
        {
            View.dispatcher.RemoveListener(ChooseUserEvent.Skiped, ViewSkipedHandler);
            View.dispatcher.RemoveListener(ChooseUserEvent.Choosed, ViewChoosedHandler);
            View.dispatcher.RemoveListener(ChooseUserEvent.UsersChanged, ViewUsersChangedHandler);
            View.dispatcher.RemoveListener(ScreensEvent.WantOpenOptions, WantOpenOptionsHandler);
        }
        
        private void ViewSkipedHandler()
        {
            dispatcher.Dispatch(ChooseUserEvent.Skiped);
        }

        /// <summary>
        /// Only payload.data is forwarded; for Choosed, this is the User the view dispatched.
        /// </summary>
        private void ViewChoosedHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.Dispatch(ChooseUserEvent.Choosed, payload.data);
        }

        private void ViewUsersChangedHandler()
        {
            dispatcher.Dispatch(ChooseUserEvent.UsersChanged);
        }
        
        private void WantOpenOptionsHandler()
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
        }
    }
}
