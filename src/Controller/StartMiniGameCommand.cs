/*
 * Records that a mini-game was played and saves. The event data must be a string, or the cast
 * throws.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class StartMiniGameCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        [Inject]
        public ILocalNotificationsModel LocalNotificationsModelObject { get; set; }

        public override void Execute()
        {
            // The play count is keyed by the string taken from the event data.
            UsersModel.GetCurrentUser().IncrementPlayedTimes((string)Event.data);

            UsersModel.Save();
        }
    }
}
