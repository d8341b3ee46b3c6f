/*
 * Payload types for mini-game events: a Match It selection given as piece and row, start
 * parameters with difficulty, play and win counts and an area, and finish parameters naming the
 * mini-game and area. The outer class only groups these types.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
	public class MiniGamePayloads
	{
		public MiniGamePayloads ()
		{

		}

		public class MatchItSelectedPiece
		{
			/// <summary>
			/// Arguments are piece then row. Callers such as MatchItPieceSelectedCommand read them
			/// back by name.
			/// </summary>
			public MatchItSelectedPiece(int piece, int rowIndex)
			{
				Piece = piece;
				RowIndex = rowIndex;
			}

			public int Piece { get; private set; }

			public int RowIndex { get; private set; }
		}

        public class MiniGameParams
        {
            public MiniGameParams(int difficulty, int gamesPlayed, int wonGamesCount, Area location)
            {
                Difficulty = difficulty;
                GamesPlayed = gamesPlayed;
                WonGamesCount = wonGamesCount;
                Location = location;
            }

            public int Difficulty { get; private set; }

            public int GamesPlayed { get; private set; }

            public int WonGamesCount{ get; private set; }

            /// <summary>
            /// Unlike the other members, Location is a public field, so it can be reassigned after
            /// construction.
            /// </summary>
            public Area Location;
        }

        public class FinishMinigameParams
        { 
            public FinishMinigameParams(MiniGame minigame, Area location)
            {
                Minigame = minigame;
                Location = location;
            }

            public MiniGame Minigame { get; private set;}

            public Area Location { get; private set; }
        }
	}
}
