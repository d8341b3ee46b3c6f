/*
 * Builds texture path strings by chaining directory prefixes, so that each nested group extends
 * its parent folder. The resulting paths carry no file extension.
 */
using UnityEngine;

using Velterel.Model;

namespace Velterel.Constants
{
    public static class TexturePathes
    {
        /// <summary>
        /// Every other directory here is built from this root, so changing it moves every texture
        /// path.
        /// </summary>
        public static string Directory = "Textures/";

        public static string MainMenuDirectory = Directory + "MainMenu/";

        public static string MiniGamesDirectory = Directory + "MiniGames/";

        public static string ClayDirectory = MiniGamesDirectory + "Clay/";

        public static string PuzzleDirectory = MiniGamesDirectory + "Puzzle/";

        public static class Common    {
            
            /// <summary>
            /// This refers to the outer class's Directory explicitly, so the Common group sits
            /// directly under the texture root and not under MiniGames.
            /// </summary>
            public static string CommonDirectory = TexturePathes.Directory + "Common/";

            public static string Hand = CommonDirectory + "Hand";
            public static string Gift = CommonDirectory + "gift";
        }

		public static class TubTime	{
			public static string TubTimeDirectory = TexturePathes.MiniGamesDirectory + "TubTime/";
			
			public static string Bubble = TubTimeDirectory + "tub_part_02";
		}

    }
}
