/*
 * Initializes the memo-test model with the event's raw data object, leaving all interpretation of
 * that data to the model.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class MemoTestStartCommand : EventCommand
    {
        [Inject]
        public IMinigameMemoTestModel minigameMemoTestModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            minigameMemoTestModel.Initialize(Event.data);
        }
    }
}
