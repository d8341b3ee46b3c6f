/*
 * Forwards a selected memo-test item to the model. The as-cast passes null when the event data is
 * not a MemoTestItem.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class MemoTestPieceSelectedCommand : EventCommand
    {
        [Inject]
        public IMinigameMemoTestModel minigameMemoTestModel { get; set; }

		[Inject]
		public IEvent Event { get; set; }

        public override void Execute()
        {
            // The model receives the item itself rather than an index.
            minigameMemoTestModel.PieceSelected(Event.data as MemoTestItem);
        }
    }
}
