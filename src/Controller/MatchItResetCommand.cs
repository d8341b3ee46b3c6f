/*
 * Resets the Match It model's state, then dispatches Refresh so the views redraw from the reset
 * model.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class MatchItResetCommand : EventCommand
    {
        [Inject]
        public IMinigameMatchItModel minigameMatchItModel { get; set; }

		[Inject]
		public IEvent Event { get; set; }

        public override void Execute()
        {
            minigameMatchItModel.Reset();
            dispatcher.Dispatch(MiniGameEvent.Refresh);
        }
    }
}
