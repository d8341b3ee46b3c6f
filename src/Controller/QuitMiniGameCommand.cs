/*
 * Handles the home button in a mini-game. An unfinished game is counted and saved as a quit, and
 * then the main menu opens.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class QuitMiniGameCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        [Inject]
        public ILocalNotificationsModel LocalNotificationsModelObject { get; set; }

        public override void Execute()
        {
            MiniGameEventPayloads.HomeClicked homeClicked = (MiniGameEventPayloads.HomeClicked)Event.data;

            // A finished game is not counted as quit, which leaves that counter to reflect only
            // abandoned games.
            if (!homeClicked.IsFinished)
            {
                UsersModel.GetCurrentUser().IncrementQuittingTimes(homeClicked.MiniGame, Area.Jungle);
                UsersModel.Save();
            }

            // The main menu opens without the tutorial and not as a first showing.
            dispatcher.Dispatch(ScreensEvent.MustOpenMainMenu, new MainMenuPayloads(false, false));
        }
    }
}
