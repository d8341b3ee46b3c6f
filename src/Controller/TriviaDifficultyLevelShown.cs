/*
 * Tells the trivia model that the difficulty level has been shown. The event data is not read.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
	public class TriviaDifficultyLevelShown: EventCommand {
		
		[Inject]
        public IMinigameTriviaModel minigameTriviaModel { get; set; }
		
		[Inject]
		public IEvent Event { get; set; }
		
		public override void Execute ()
		{
			minigameTriviaModel.DifficultyLevelShown();
		}
	}

}
