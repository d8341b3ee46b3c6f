/*
 * Decides when a challenge starts while the player views animals in an area, and which six animals
 * it offers. Initialize must run first, because it builds the static challenge table and the
 * per-area exclusion lists. ViewedAnimal records each distinct click and may swap an excluded or
 * repeated animal for another one. Once three are recorded, it builds a StartChallengeInfo from
 * those three plus randomly drawn others, with one viewed animal marked correct. CompleteChallenge
 * maps a challenge index to its collectible. All state is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Velterel.Constants;
using static Velterel.Controller.ChallengesPayloads;

namespace Velterel.Model
{
	public class ChallengesModel : IChallengesModel
	{
		//*****************************************************
		//  CONSTANTS
		//*****************************************************

        private const string CHALLENGES_KEY = "challenges";

        /// <summary>
        /// ViewedAnimal starts a challenge once this many animals are recorded.
        /// </summary>
        private const int ANIMALS_PER_CHALLENGE = 3;
        /// <summary>
        /// Total animals offered in a challenge: the viewed ones plus random extras.
        /// </summary>
        private const int RESULT_LIST_COUNT     = 6;
		/// <summary>
		/// Table entry used when the next challenge index is past the table end, or when an area
		/// already has ten collectibles.
		/// </summary>
		private const int LAST_CYCLE_CHALLENGE_INDEX = 24;

		//*****************************************************
		//  PRIVATE/PROTECTED MEMBERS
		//*****************************************************

		private static List<int> _viewedAnimals;
		/// <summary>
		/// Raw indices the player clicked in the current area, used to ignore repeat clicks.
		/// _viewedAnimals holds the indices after any substitution.
		/// </summary>
		private static List<int> _clickedAnimals;

		/// <summary>
		/// The area the two lists belong to. A call for another area clears them.
		/// </summary>
		private static Area _viewedArea;

		// this table hold per area indices of animals that can't be correctly translated in specific challenges
		private static Dictionary<Area, List<int>> _exclusions;
        /// <summary>
        /// Challenges in play order, indexed by challenge index. It holds 28 entries.
        /// </summary>
        private static List<ChallengesModel.ChallengeTableData> _challengesTable;
        private static Dictionary<Area, int> _challenges;

		//*****************************************************
		//  IChallengesModel METHODS
		//*****************************************************

        int IChallengesModel.CompleteChallenge(int challengeIndex)
        {
			// -1 means no collectible. It is also the result for an index past the table.
			int collectible = -1;
			if (challengeIndex < _challengesTable.Count) {
				collectible = _challengesTable[challengeIndex].Collectible;
			}

			// When this reports true, -1 is returned whatever the table holds for the index.
			if (PurchasesModel.WasPackBought(null))
			{
				return -1;
			}

			return collectible;
        }

		bool IChallengesModel.HasChallengeByIndex(int challengeIndex)
        {
			return challengeIndex < _challengesTable.Count;
        }

		int IChallengesModel.NearestCardIndex(int currentIndex)
		{
            // Scans the current entry and up to three following entries for the first one that
            // carries a collectible. For example, 1 becomes 3. If none is found, or the index is
            // past the table, the index comes back unchanged.
            if(currentIndex < _challengesTable.Count)
            {
                for (int i = 0; i <= ANIMALS_PER_CHALLENGE; ++i)
                {
                    if (_challengesTable[currentIndex + i].Collectible >= 0)
                    {
                        currentIndex += i;

                        break;
                    }
                }
            }
            
            return currentIndex;
		}

		StartChallengeInfo IChallengesModel.ViewedAnimal(Area area, int animalIndex, int nextChallengeIndex)
        {
            // The first call, or a change of area, starts fresh lists.
            if (_viewedArea != area || _viewedAnimals == null)
            {
                _viewedAnimals = new List<int>();
				_clickedAnimals = new List<int>();
            }

            _viewedArea = area;

			// A repeat click on the same raw index counts nothing and starts nothing.
			if (_clickedAnimals.Contains(animalIndex))
			{
				return null;
			}

			_clickedAnimals.Add(animalIndex);

			// Indices 0–9 minus those already viewed and the area's exclusions.
			List<int> availableAnimals = GetAvailableAnimalsFor(area);

			// With nothing left to draw from, the raw index is recorded only if it is new.
			// Otherwise ProcessViewedAnimal may replace it.
			if (availableAnimals.Count == 0) {
				if(_viewedAnimals.Contains(animalIndex) == false)
				{
					_viewedAnimals.Add(animalIndex);
				}
			} else {
				// The next entry's type decides whether sound-trivia exclusions apply. Past the
				// table end, entry 24 stands in.
				animalIndex = ProcessViewedAnimal(area, animalIndex, _challengesTable[nextChallengeIndex < _challengesTable.Count ? nextChallengeIndex : LAST_CYCLE_CHALLENGE_INDEX]);
				_viewedAnimals.Add(animalIndex);
			}

            var collectiblesIndexesAll = CollectiblesModel.GetUnlockedForArea(area);

			// Three animals viewed, the next challenge exists in the table, and fewer than ten
			// collectibles are unlocked here. Otherwise, with three viewed, the fallback branch
			// below uses entry 24.
			if (_viewedAnimals.Count >= ANIMALS_PER_CHALLENGE && nextChallengeIndex < _challengesTable.Count && collectiblesIndexesAll.Count < 10) {
				var challenge = _challengesTable[nextChallengeIndex];

				int correctIndex = UnityEngine.Random.Range(0, _viewedAnimals.Count - 1);
				int correctAnimal = _viewedAnimals[correctIndex];

				var animals = new List<int>();

				for (int i = 0; i < _viewedAnimals.Count; ++i) {
					animals.Add(_viewedAnimals[i]);
				}

				// For example, 6 - 3 gives 3 extra animals to draw.
				int remainingAnimalCount = RESULT_LIST_COUNT - _viewedAnimals.Count;

				availableAnimals = GetAvailableAnimalsFor(area);
				// Because of Mathf.Abs, missing is positive whenever the counts differ. For
				// example, 2 available against 3 needed gives 1, so one excluded, unviewed index
				// is added back to the pool.
				int missing = Mathf.Abs(remainingAnimalCount - availableAnimals.Count);
				if (missing > 0)
				{
					// The length of the area's icon list bounds which indices can be added back.
					string[] iconNames = Config.GetAreaAnimals(area.ToString());
					for (int j = 0; j < iconNames.Length; ++j)
					{
						if (availableAnimals.IndexOf(j) == -1 && _viewedAnimals.IndexOf(j) == -1)
						{
							availableAnimals.Add(j);
							missing--;

							if (missing <= 0)
							{
								break;
							}
						}
					}
				}

				// Draws without replacement, so the extras never repeat each other or the viewed
				// animals.
				for (int i = 0; i < remainingAnimalCount; ++i)
				{
					correctIndex = UnityEngine.Random.Range(0, availableAnimals.Count);
					animals.Add(availableAnimals[correctIndex]);

					availableAnimals.RemoveAt(correctIndex);
				}

				// Counting restarts after a challenge is built.
				_viewedAnimals = new List<int>();
				_clickedAnimals = new List<int>();

				return new StartChallengeInfo(challenge, area, animals, correctAnimal);
			}
            else if (_viewedAnimals.Count >= ANIMALS_PER_CHALLENGE)
			{
				// Fallback when the next challenge is past the table or the area has ten or more
				// collectibles: entry 24 is always offered.
				nextChallengeIndex = LAST_CYCLE_CHALLENGE_INDEX;
				var challenge = _challengesTable[nextChallengeIndex];

				int correctIndex = UnityEngine.Random.Range(0, _viewedAnimals.Count);
				int correctAnimal = _viewedAnimals[correctIndex];

				var animals = new List<int>();

				for (int i = 0; i < _viewedAnimals.Count; ++i) {
					animals.Add(_viewedAnimals[i]);
				}

				int remainingAnimalCount = RESULT_LIST_COUNT - _viewedAnimals.Count;

				availableAnimals = GetAvailableAnimalsFor(area);
				// No refill step here, so the result can hold fewer than six animals if the pool
				// runs out.
				for (int i = 0; i < remainingAnimalCount && availableAnimals.Count > 0; ++i)
				{
					correctIndex = UnityEngine.Random.Range(0, availableAnimals.Count);
					animals.Add(availableAnimals[correctIndex]);

					availableAnimals.RemoveAt(correctIndex);
				}

				_viewedAnimals = new List<int>();
				_clickedAnimals = new List<int>();

				return new StartChallengeInfo(challenge, area, animals, correctAnimal);
			}

			// Fewer than three animals viewed so far, so no challenge yet.
			return null;
		}

		void IChallengesModel.Initialize()
        {
            // Both tables must exist before ViewedAnimal or CompleteChallenge is called.
            InitChallengesTable();
            InitExclusionsTable();
        }

		//*****************************************************
		//  PUBLIC METHODS
		//*****************************************************

		public static Area GetCurrentArea()
		{
			// The area from the last ViewedAnimal call, or the enum's default value before any
			// call.
			return _viewedArea;
		}

        //*****************************************************
        //  PRIVATE METHODS
        //*****************************************************

        // build the challenges table
        // Collectible index fills until win challenge trigger
        private void InitChallengesTable()
        {
            // Each entry holds a type, a difficulty that rises by one every six entries (1 to 5),
            // and a collectible index or -1. Collectibles 0 to 9 sit at entries 0, 3, 6 and so on
            // up to 27, the last one.
            _challengesTable = new List<ChallengesModel.ChallengeTableData>();
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 1,    0));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     1,    -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   1,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     1,   1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   1,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 1,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   2, 2));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 2, -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     2, -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 2,   3));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     2, -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   2, -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     3,   4));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   3,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 3,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   3,   5));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 3,    -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     3,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 4,  6));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     4,   -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   4,    -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     4,    7));
            _challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   4,    -1));
            _challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 4,    -1));
			_challengesTable.Add(new ChallengeTableData(Challenge.SoundTrivia,   5,    8));
			_challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 5,    -1));
			_challengesTable.Add(new ChallengeTableData(Challenge.Puzzle,     5,    -1));
			_challengesTable.Add(new ChallengeTableData(Challenge.NameTrivia, 5,    9));
        }

		private void InitExclusionsTable()
        {
			// Each area gets four animal indices from the 0–9 range. These are kept out of the
			// candidate pool for every challenge.
			_exclusions = new Dictionary<Area, List<int>>();

			// - Jungle: Cheetah, Hippo, Whale, Caiman
			var tmp = new List<int>();
			tmp.Add(2);
			tmp.Add(3);
			tmp.Add(5);
			tmp.Add(9);
			_exclusions.Add(Area.Jungle, tmp);

			// - Home: Poodle, Hen, Cow, Horse
			tmp = new List<int>();
			tmp.Add(1);
			tmp.Add(3);
			tmp.Add(7);
			tmp.Add(8);
			_exclusions.Add(Area.Home, tmp);

			// - Farm: Sheep, Goat, Pig, Turkey
			tmp = new List<int>();
			tmp.Add(4);
			tmp.Add(5);
			tmp.Add(6);
			tmp.Add(9);
			_exclusions.Add(Area.Farm, tmp);

			// - Sea: Seahorse, Dolphin, Jellyfish, Custom
			tmp = new List<int>();
			tmp.Add(1);
			tmp.Add(2);
			tmp.Add(8);
			tmp.Add(9);
			_exclusions.Add(Area.Sea, tmp);

			// - Forest: Squirrel, Hedgehog, Fox, Custom
			tmp = new List<int>();
			tmp.Add(1);
			tmp.Add(2);
			tmp.Add(7);
			tmp.Add(9);
			_exclusions.Add(Area.Forest, tmp);

			// - Birds: Agami Heron, Peruvian Policeman, Crow, Ostrich
			tmp = new List<int>();
			tmp.Add(0);
			tmp.Add(1);
			tmp.Add(9);
			tmp.Add(8);
			_exclusions.Add(Area.Birds, tmp);

			// - Insects: Bee, Ant, Mosquito, Custom
			tmp = new List<int>();
			tmp.Add(1);
			tmp.Add(9);
			tmp.Add(4);
			tmp.Add(7);
			_exclusions.Add(Area.Insects, tmp);

			// - Ice: Cormorant, Seal, Ice bear, Custom
			tmp = new List<int>();
			tmp.Add(0);
			tmp.Add(8);
			tmp.Add(7);
			tmp.Add(2);
			_exclusions.Add(Area.Ice, tmp);
        }

		private int ProcessViewedAnimal(Area area, int animal, ChallengesModel.ChallengeTableData nextChallenge)
        {
			// A copy, so the sound-trivia additions do not change the stored list.
			List<int> exclude = new List<int>(_exclusions[area]);

			if(nextChallenge.ChallengeType == Challenge.SoundTrivia) {
				AddExclusionAnimals(area, exclude);
			}

			// An excluded or already viewed animal is swapped for a random allowed one. If none
			// remains, the original index is kept.
			if(exclude.Contains(animal) || _viewedAnimals.Contains(animal)) {
				var availableAnimals = GetAvailableAnimalsFor(area);
				// Removes the extended exclusions too, which GetAvailableAnimalsFor does not
				// apply.
				availableAnimals.RemoveAll(exclude.Contains);
				if (availableAnimals.Count > 0)
				{
					int replacement = UnityEngine.Random.Range(0, availableAnimals.Count);
					return availableAnimals[replacement];
				}
			}

			return animal;
		}

		private List<int> GetAvailableAnimalsFor(Area area)
        {
			List<int> exclude = _exclusions[area];

			int i = 0;

			var availableAnimals = new List<int>();
            // Every area is treated as having exactly ten animals, numbered 0–9.
            for(i = 0; i < 10; ++i)
            {
                availableAnimals.Add(i);
            }

			for(i = 0; i < _viewedAnimals.Count; ++i)
			{
				if (availableAnimals.Contains(_viewedAnimals[i])) {
					availableAnimals.Remove(_viewedAnimals[i]);
				}
			}

			for(i = 0; i < exclude.Count; ++i)
            {
                if (availableAnimals.Contains(exclude[i])) {
                    availableAnimals.Remove(exclude[i]);
                }
            }

            return availableAnimals;
		}

		private void AddExclusionAnimals(Area location, List<int> exclude)
        {
			// Appends to the caller's list. Duplicates of the base exclusions, such as Home's 1
			// and 8, do no harm because callers only test Contains.
			if(location == Area.Jungle) {
				exclude.Add(5);
			}

			if(location == Area.Forest) {
				exclude.Add(7);
			}
				
			if(location == Area.Home)
            {
				exclude.Add(1);
				exclude.Add(4);
				exclude.Add(7);
				exclude.Add(8);
            }

			if(location == Area.Insects)
            {
				exclude.Add(3);
				exclude.Add(5);
				exclude.Add(6);
				exclude.Add(8);
				exclude.Add(9);
            }

			if(location == Area.Birds) {
				exclude.Add(0);
			}

			if(location == Area.Sea) {
				exclude.Add(1);
				exclude.Add(2);
				exclude.Add(3);
				exclude.Add(5);
				exclude.Add(6);
				exclude.Add(7);
				exclude.Add(8);
				exclude.Add(9);
			}

			if(location == Area.Ice) {
				exclude.Add(1);
				exclude.Add(3);
			}
        }

		//*****************************************************
		//  INNER CLASSES
		//*****************************************************

		public class ChallengeTableData
		{
			/// <summary>
			/// Collectible is the index unlocked on completion, or -1 for none.
			/// </summary>
			public ChallengeTableData(Challenge type, int difficulty, int collectible)
            {
				ChallengeType 	= type;
				Difficulty 		= difficulty;
				Collectible		= collectible;
			}

			public Challenge 	ChallengeType { get; set; }
			public int 			Difficulty 	  { get; set; }
			public int 			Collectible   { get; set; }
		}
	}
}
