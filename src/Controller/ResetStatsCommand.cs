/*
 * Resets the current user's stats and immediately saves, so the reset persists.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class ResetStatsCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        public override void Execute()
        {
            UsersModel.GetCurrentUser().Reset();
            UsersModel.Save();
        }
    }
}
