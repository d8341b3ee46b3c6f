/*
 * Applies a Match It piece selection from the event payload to the model, then dispatches Refresh
 * so the views redraw from the updated state.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class MatchItPieceSelectedCommand : EventCommand
    {
        [Inject]
        public IMinigameMatchItModel minigameMatchItModel { get; set; }

		[Inject]
		public IEvent Event { get; set; }
		
        public override void Execute()
        {
			MiniGamePayloads.MatchItSelectedPiece payload = (MiniGamePayloads.MatchItSelectedPiece) Event.data;
            
            // The model takes the row first and the piece second. This is the reverse of the
            // payload constructor's order of (piece, rowIndex).
            minigameMatchItModel.PieceSelected(payload.RowIndex, payload.Piece);
            dispatcher.Dispatch(MiniGameEvent.Refresh);

        }
    }
}
