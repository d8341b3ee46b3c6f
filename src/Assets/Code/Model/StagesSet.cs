using System;

using Velterel.Constants;

namespace Velterel.Model
{
	public static class ActivitiesSet
	{
		//*****************************************************
		//  PUBLIC MEMBERS
		//*****************************************************

		public static Type 	  CurrentActivitiesSet	{ get; private set; }
		public static MiniGame CurrentMiniGame 		{ get; private set; }
		public static Area   CurrentNumber    		{ get; private set; }

		//*****************************************************
		//  PUBLIC METHODS
		//*****************************************************

		public static MiniGame GetGameFor(string number)
        {
            int foundIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            return GetGameFor(foundIndex);
        }

		public static MiniGame GetGameFor(int index)
        {
			return (MiniGame)(index + 1); // add 1, cause 0 index in None and we don't need None
        }

        public static int GetNextNumberIndex(string number)
        {
            int currentLetterIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            int indexToSet = currentLetterIndex < Config.NumbersList.Length - 1 ? currentLetterIndex + 1 : 0;

            return indexToSet;
        }

        public static int GetPrevNumberIndex(string number)
        {
            int currentLetterIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            int indexToSet = currentLetterIndex > 0 ? currentLetterIndex - 1 : Config.NumbersList.Length - 1;

            return indexToSet;
        }

        public static string GetNextNumber(string letter)
        {
            return Config.NumbersList[GetNextNumberIndex(letter)];
        }

        public static string GetPrevNumber(string letter)
        {
            return Config.NumbersList[GetPrevNumberIndex(letter)];
        }

		public static void UpdateCurrent(MiniGame miniGame, Area number)
		{
			ActivitiesSet.CurrentMiniGame = miniGame;
			ActivitiesSet.CurrentNumber  = number;
		}
	}
}
