/*
 * Opens the user chooser from the options menu and keeps the command alive until a user is picked.
 * The incoming event data must be a boxed integer, which is cast to the chooser type. Each
 * users-changed event merges stats from the default user and saves, without ending the command. A
 * choice makes the picked user current, counts a launch, saves, reloads collectibles and returns
 * to options.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class ShowEditUsersFromOptionsCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public ICollectiblesModel CollectiblesModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            // Retain keeps the command from being released when Execute returns, so the handlers
            // below can still run; Finish pairs it with Release.
            Retain();
            AddContextListeners();

			var payload = (ChooseUserView.Type)(int) Event.data;

			dispatcher.Dispatch(ScreensEvent.MustOpenChooseUser, new ScreensEventPayloads.OpenChooseUser(payload, UsersModel.GetUsers()));
        }

        private void AddContextListeners()
        {
            dispatcher.AddListener(ChooseUserEvent.Choosed, ChooseUserChoosedHandler);
            dispatcher.AddListener(ChooseUserEvent.UsersChanged, ChooseUserUsersChangedHandler);
        }

        private void Finish()
        {
            RemoveContextListeners();
            Release();
            dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
        }

        private void RemoveContextListeners()
        {
            dispatcher.RemoveListener(ChooseUserEvent.Choosed, ChooseUserChoosedHandler);
            dispatcher.RemoveListener(ChooseUserEvent.UsersChanged, ChooseUserUsersChangedHandler);
        }

        private void ChooseUserChoosedHandler(IEvent payload)
        {
            UsersModel.SetCurrentUser((User) payload.data);
            UsersModel.GetCurrentUser().IncrementAppLaunchedTimes();
            UsersModel.Save();

            CollectiblesModel.Load();
            Finish();
        }

        private void ChooseUserUsersChangedHandler()
        {
            UsersModel.CopyStatsFromDefaultIfMustAndRemoveDefault();
            UsersModel.Save();
        }
    }
}
