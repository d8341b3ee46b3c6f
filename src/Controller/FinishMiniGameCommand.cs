/*
 * Records a finished mini-game on the current user, saves it, then asks for the outro. The user's
 * progress and the finish count for the mini-game and location are incremented before the single
 * save.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class FinishMiniGameCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

		[Inject]
		public IEvent Event { get; set; }

        public override void Execute()
        {
            //save not committed stats before switching levels

            UsersModel.GetCurrentUser().IncrementCurrentProgress();

            // The as-cast yields null when the event data is not a FinishMinigameParams.
            MiniGamePayloads.FinishMinigameParams data = Event.data as MiniGamePayloads.FinishMinigameParams;
            UsersModel.GetCurrentUser().IncrementFinishedTimes(data.Minigame, data.Location);

            UsersModel.Save();


            // The outro payload is built with the fixed values 1 and "Jungle" plus the finished
            // mini-game.
            MiniGameEventPayloads.MustShowOutro outroPayload = new MiniGameEventPayloads.MustShowOutro(1, "Jungle", data.Minigame);
            dispatcher.Dispatch(MiniGameEvent.MustShowOutro, outroPayload);
        }
    }
}
