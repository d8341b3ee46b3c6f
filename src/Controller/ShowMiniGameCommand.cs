/*
 * Starts a mini-game for the current user. It opens the game screen with a difficulty computed for
 * the game and area, and raises the user's stored difficulty to that value if the stored one is
 * lower. It then announces the start of the chosen game with the stored difficulty and the play
 * and win counts, and records the game and area as the current activity.
 */
using Velterel.Model;
using Velterel.View;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
	public class ShowMiniGameCommand : EventCommand
	{
		[Inject]
		public IUsersModel UsersModel { get; set; }

		[Inject]
		public IEvent Event { get; set; }


		public override void Execute()
		{
			var payload = (ScreensEventPayloads.OpenMiniGame)Event.data;

			MiniGame miniGame = payload.MiniGame;

			User user = UsersModel.GetCurrentUser();

			// This computed value replaces the difficulty carried by the incoming payload.
			int difficulty = user.GetDifficultyFor(miniGame, payload.Location);
			dispatcher.Dispatch(ScreensEvent.MustOpenMiniGame,
							new ScreensEventPayloads.OpenMiniGame(miniGame, payload.Location, difficulty));

			// Stored difficulty only goes up. If stored is 2 and computed is 3, it becomes 3. If
			// stored is 4 and computed is 3, it stays 4, so the screen opened above got 3 while
			// the start event below carries 4.
			if (user.DifficultyByMiniGame[miniGame][payload.Location] < difficulty)
			{
				user.DifficultyByMiniGame[miniGame][payload.Location] = difficulty;
			}
				
			// A game not listed here dispatches no start event but is still recorded by
			// UpdateCurrent.
			switch (miniGame)
			{
				case MiniGame.MatchIt:
					var payload2 = new MiniGamePayloads.MiniGameParams(
						user.DifficultyByMiniGame[MiniGame.MatchIt][payload.Location],
						user.PlayedTimesByMiniGame[MiniGame.MatchIt][payload.Location],
						user.WonTimesByMiniGame[MiniGame.MatchIt][payload.Location],
						payload.Location);

					dispatcher.Dispatch(MiniGameEvent.MatchItStarted, payload2);
					break;
				case MiniGame.Trivia:
					var payload3 = new MiniGamePayloads.MiniGameParams(
						user.DifficultyByMiniGame[MiniGame.Trivia][payload.Location],
						user.PlayedTimesByMiniGame[MiniGame.Trivia][payload.Location],
						user.WonTimesByMiniGame[MiniGame.Trivia][payload.Location],
						payload.Location);
					dispatcher.Dispatch(MiniGameEvent.TriviaStarted, payload3);
					break;
				case MiniGame.Memotest:
					var payload4 = new MiniGamePayloads.MiniGameParams(
						user.DifficultyByMiniGame[MiniGame.Memotest][payload.Location],
						user.PlayedTimesByMiniGame[MiniGame.Memotest][payload.Location],
						user.WonTimesByMiniGame[MiniGame.Memotest][payload.Location],
						payload.Location);
					dispatcher.Dispatch(MiniGameEvent.MemoTestStarted, payload4);
					break;
			}
			ActivitiesSet.UpdateCurrent(miniGame, payload.Location);
		}
	}
}
