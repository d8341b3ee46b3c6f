/*
 * Starts a Match It game. It sets the valid pair through a static call on the concrete model class
 * before initializing the injected model with the raw event data.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class MatchItStartedCommand : EventCommand
    {
        [Inject]
        public IMinigameMatchItModel minigameMatchItModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            // This static setup runs before Initialize, so initialization sees the valid pair
            // already in place.
            MinigameMatchItModel.SetValidPair();            

            minigameMatchItModel.Initialize(Event.data);
        }
    }
}
