/*
 * Maps entries of Config.NumbersList to MiniGame values by their position, steps through that list
 * in a loop in both directions, and keeps the current mini-game and area, which UpdateCurrent sets
 * together.
 */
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
		public static Area   CurrentArea    		{ get; private set; }

		//*****************************************************
		//  PUBLIC METHODS
		//*****************************************************

		public static MiniGame GetGameFor(string number)
        {
            // FindIndex gives -1 for a number not in the list, so the int overload then casts 0.
            int foundIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            return GetGameFor(foundIndex);
        }

		public static MiniGame GetGameFor(int index)
        {
			// Index 0 gives MiniGame value 1 and index 2 gives value 3, so the list order must
			// match the MiniGame enum order after its first member.
			return (MiniGame)(index + 1); // add 1, cause 0 index in None and we don't need None
        }

        public static int GetNextNumberIndex(string number)
        {
            int currentNumberIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            // This wraps around. With five numbers, index 4 goes to 0. An unknown number (-1) also
            // gives 0.
            int indexToSet = currentNumberIndex < Config.NumbersList.Length - 1 ? currentNumberIndex + 1 : 0;

            return indexToSet;
        }

        public static int GetPrevNumberIndex(string number)
        {
            int currentNumberIndex = Array.FindIndex(Config.NumbersList, s => s.Equals(number));
            // Index 0 wraps to the last index. An unknown number (-1) also gives the last index.
            int indexToSet = currentNumberIndex > 0 ? currentNumberIndex - 1 : Config.NumbersList.Length - 1;

            return indexToSet;
        }

        public static string GetNextNumber(string number)
        {
            return Config.NumbersList[GetNextNumberIndex(number)];
        }

        public static string GetPrevNumber(string number)
        {
            return Config.NumbersList[GetPrevNumberIndex(number)];
        }

		public static void UpdateCurrent(MiniGame miniGame, Area area)
		{
			ActivitiesSet.CurrentMiniGame = miniGame;
			ActivitiesSet.CurrentArea  = area;
		}
	}
}
