/*
 * Increments the current user's minutes-played counter and saves the users model immediately, once
 * per execution.
 */
using Velterel.Model;
using strange.extensions.command.impl;

namespace Velterel.Controller
{
    public class TrackMinuteCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        public override void Execute()
        {
            UsersModel.GetCurrentUser().IncrementMinutesPlayed();
            UsersModel.Save();
        }
    }
}
