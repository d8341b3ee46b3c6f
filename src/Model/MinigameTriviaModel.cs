/*
 * Runs the animal trivia minigame for one area. Initialize stores the difficulty, game counters
 * and area, then starts a round, which draws a set of animals and one target. AnimalSelected
 * records a pick and reports it through OnAnimalClicked, and AfterAnimalSelection acts on that
 * pick: a wrong pick only marks the round failed, while a correct pick updates the counters, may
 * raise the difficulty, and starts the next round or finishes the game. Calls must run in the
 * order Initialize, then AnimalSelected followed by AfterAnimalSelection for each pick. The drawn
 * animals, the target, the level config and the new-animal count are static and are exposed
 * through the static getters.
 */
using System;
using System.Collections.Generic;
using static Velterel.Controller.MiniGamePayloads;
using Velterel.Constants;

namespace Velterel.Model
{
    public class MinigameTriviaModel : IMinigameTriviaModel
    {
        /// <summary>
        /// Counts rounds that ended in a correct pick, since a new round starts only after a match.
        /// </summary>
        const int MAX_ROUNDS = 5;
		/// <summary>
		/// InitLevelConfig defines levels 1 through 8; a level-up past this value is refused.
		/// </summary>
		const int MAX_LEVEL = 8;
		///Первый звуковой уровень
		const int TRIVIA_SOUNDS_LEVEL = 5;
		
		/// <summary>
		/// Cleared and refilled in place each round; GetAnimals returns this same list object, so
		/// callers see the changes.
		/// </summary>
		static List<string> generatedAnimals = new List<string>();
		
		[Inject]
        public IUsersModel UsersModel { get; set; }

        /// <summary>
        /// Invoked with false in every shown call and the current new-animal count.
        /// </summary>
        public static Action<bool, int> OnRoundStarted = null;
        public static Action<float> OnGameFinished = null;
        public static Action<bool, string> OnAnimalClicked = null;
        
        int _difficultyLevel = 0;
        int _playedGamesCount = 0;
        int _wonGamesCount = 0;
        Area _location;
        /// <summary>
        /// Animals shown in earlier rounds. They are skipped when drawing until the area's pool
        /// runs out, and then the history is cleared.
        /// </summary>
        List<string> _seenAnimals = new List<string>();
        List<int> _triviaSoundsDevinedAnimals = new List<int>();

        /// <summary>
        /// Rebuilt only when generateLevelConfig is set; it stays null until the first round.
        /// </summary>
        static TriviaLevelConfig levelConfig = null;
        /// <summary>
        /// Starts true so the first round always builds a config.
        /// </summary>
        bool generateLevelConfig = true;
        int currentRound = 0;
        /// <summary>
        /// Reset to null at each round start, so GenerateAnimalToDivine picks a target unless sound
        /// mode already chose one in GenerateAnimals.
        /// </summary>
        static string animalToDivine = null;
        User _currentUser = null;
        
        string _selectedAnimal = null;
		static int _newAnimalsCount = 0;
		/// <summary>
		/// Becomes true on any wrong pick in the current round and stays true until the next round
		/// starts.
		/// </summary>
		bool _failed = false;
       
        #region IMinigameTriviaModel implementation

        /// <summary>
        /// data must be a MiniGameParams; any other object makes parameters null and the Difficulty
        /// read throws. The difficulty is expected to be in 1..8, the levels InitLevelConfig
        /// defines.
        /// </summary>
        void IMinigameTriviaModel.Initialize(object data)
        {
            _currentUser = UsersModel.GetCurrentUser();
            currentRound = 0;
            var parameters = data as MiniGameParams;
            
            if (_difficultyLevel != parameters.Difficulty)
            {
                generateLevelConfig = true;
            }
            
            _difficultyLevel = parameters.Difficulty;
            _playedGamesCount = parameters.GamesPlayed;
            _wonGamesCount = parameters.WonGamesCount;
            _location = parameters.Location;
            
            StartRound();
        }
        
        public enum TriviaMinigameType
        {
            TriviaMinigameName = 0,
            TriviaMinigameSound = 1,
            TriviaMinigameRandom = 2
        }
        
        public static List<string> GetAnimals()
        {
        	return generatedAnimals;
        }
        
        public static string GetCorrectAnimal()
        {
        	return animalToDivine;
        }
        
        public static int GetNewAnimalsCount()
        {
        	return _newAnimalsCount;
        }

        /// <summary>
        /// Reads the static config, so it throws if called before any round has built one.
        /// </summary>
        public static TriviaMinigameType GetGameType()
        {
            return levelConfig.minigameType;
        }

        void IMinigameTriviaModel.AnimalSelected(string animalName)
        {
            ProcessAnimalClick(animalName);
        }

        void IMinigameTriviaModel.AfterAnimalSelection()
        {
            ProcessAnimalSelectionLogic();
        }

        /// <summary>
        /// Clears both the banner count and the user's per-area flag once the new-level banner has
        /// been shown.
        /// </summary>
        void IMinigameTriviaModel.DifficultyLevelShown()
        {
        	_newAnimalsCount = 0;
        	_currentUser.SetNewDiffucultyLevelMessage(MiniGame.Trivia, 0, _location);
        }

        #endregion

        void SetLevelConfig()
        {
            InitLevelConfig(_difficultyLevel);
        }

        /// <summary>
        /// The config is built before the animals are drawn because GenerateAnimals reads its
        /// animal count and game type, and the target is chosen after the draw because
        /// GenerateAnimalToDivine picks from the drawn list.
        /// </summary>
        void StartRound()
        {
            currentRound++;
            _failed = false;
            animalToDivine = null;
			
            if (generateLevelConfig)
            {
                SetLevelConfig();
                generateLevelConfig = false;
            }

            GenerateAnimals(levelConfig.animals);
            
            GenerateAnimalToDivine();
            
            // A flag value of 1 reports this level's animal count as new exactly once, since the
            // flag is cleared and saved straight away.
            if (_currentUser.NewDifficultyLevelMsg[MiniGame.Trivia][_location] == (uint)1)
            {
                _newAnimalsCount = levelConfig.animals;
                _currentUser.SetNewDiffucultyLevelMessage(MiniGame.Trivia, 0, _location);
                UsersModel.Save();
            }
            
            if (OnRoundStarted != null)
                OnRoundStarted(false, _newAnimalsCount);
        }
        
        /// <summary>
        /// Draws count distinct animals. A random candidate is accepted only if it was not seen in
        /// an earlier round and is not already drawn, and each candidate is removed from the pool
        /// whether accepted or not. Example: 6 area animals with 4 already seen and count 3: the 2
        /// unseen are taken, the pool empties, the history is cleared and the pool refilled, and
        /// the third pick is any animal not already drawn. The loop relies on count being no larger
        /// than the area's distinct animals.
        /// </summary>
        void GenerateAnimals(int count)
        {
            generatedAnimals.RemoveRange(0, generatedAnimals.Count);
            
            List<string> uniqueAnimals = new List<string>();
            List<string> animals = new List<string>(Config.GetAreaAnimals(_location.ToString()));
            List<string> animalsWithoutSound = AnimalsWithNoSoundsConfig();
            int index = 0;
            // Aliases the fresh copy made above, so removing from it leaves Config's data
            // untouched.
            uniqueAnimals = animals;
            
            while (count > 0)
            {
                index = UnityEngine.Random.Range(0, uniqueAnimals.Count);
                var animal = uniqueAnimals[index];
                if (_seenAnimals.IndexOf(animal) == -1 && generatedAnimals.IndexOf(animal) == -1)
                {
                    generatedAnimals.Add(animal);
                    _seenAnimals.Add(animal);
                    
                    count -= 1;
                }
                
                uniqueAnimals.RemoveAt(index);
                
                if (uniqueAnimals.Count == 0)
                {
                	ProfilerUtils.Log("All animals was seen. Regenerating", 2, 100);
                    _seenAnimals.Clear();
                    uniqueAnimals = new List<string>(Config.GetAreaAnimals(_location.ToString()));
                }
            }

            // In sound mode the target must have a sound. If any drawn animal has one, the target
            // is chosen among those drawn animals with sounds. Otherwise it comes from all of the
            // area's animals with sounds and overwrites a random slot. That cannot create a
            // duplicate, because none of the drawn animals had a sound.
            if (GetGameType() == TriviaMinigameType.TriviaMinigameSound)
            {
                bool includeSound = false;
                
                for (int i = 0; i < generatedAnimals.Count; i++)
                {
                    if (animalsWithoutSound.IndexOf(generatedAnimals[i]) == -1)
                    {
                        includeSound = true;
                        break;
                    }
                }
                
                List<string> listOfAnimalsWithSound = null;
                
                if (includeSound == true)
                {
                    listOfAnimalsWithSound = generatedAnimals;
                }
                else
                {
                    listOfAnimalsWithSound = new List<string>(Config.GetAreaAnimals(_location.ToString()));
                }
                
                List<string> animalsWithSounds = new List<string>();
                
                for (int i = 0; i < listOfAnimalsWithSound.Count; i++)
                {
                    if (animalsWithoutSound.IndexOf(listOfAnimalsWithSound[i]) == -1)
                    {
                        animalsWithSounds.Add(listOfAnimalsWithSound[i]);
                    }
                }

                ProfilerUtils.Log("animalsWithSounds - " + animalsWithSounds.Count, 2, 100);
                
                index = UnityEngine.Random.Range(0, animalsWithSounds.Count); 
                animalToDivine = animalsWithSounds[index];
                
                if (includeSound == false)
                {
                    index = UnityEngine.Random.Range(0, generatedAnimals.Count);
                    generatedAnimals[index] = animalToDivine;
                    ProfilerUtils.Log("animalToDivine - " + animalToDivine);
                }
            }
        }
        
        /// <summary>
        /// Per-area names that are never used as sound targets; they are compared as enum ToString
        /// strings against Config's area animal names.
        /// </summary>
        List<string> AnimalsWithNoSoundsConfig()
        {
            List<string> animals = new List<string>();
            
            if (_location == Area.Jungle)
            {
                animals.Add(JungleAnimals.Giraffe.ToString());
            }
            
            if (_location == Area.Forest)
            {
                animals.Add(ForestAnimals.Bat.ToString());
            }
            
            if (_location == Area.Home)
            {
                animals.Add(HomeAnimals.Mouse.ToString());
                animals.Add(HomeAnimals.Rabbit.ToString());
                animals.Add(HomeAnimals.Snail.ToString());
                animals.Add(HomeAnimals.Iguana.ToString());
            }
            
            if (_location == Area.Insects)
            {
                animals.Add(InsectsAnimals.Fly.ToString());
                animals.Add(InsectsAnimals.Ant.ToString());
                animals.Add(InsectsAnimals.Beetle.ToString());
                animals.Add(InsectsAnimals.Spider.ToString());
                animals.Add(InsectsAnimals.Centipede.ToString());
            }
            
            if (_location == Area.Birds)
            {
                animals.Add(BirdsAnimals.Tucan.ToString());
            }
            
            if (_location == Area.Sea)
            {
                animals.Add(SeaAnimals.SeaHorse.ToString());
                animals.Add(SeaAnimals.SwordFish.ToString());
                animals.Add(SeaAnimals.Star.ToString());
                animals.Add(SeaAnimals.Turtle.ToString());
                animals.Add(SeaAnimals.BlowFish.ToString());
                animals.Add(SeaAnimals.Shark.ToString());
                animals.Add(SeaAnimals.Octopus.ToString());
                animals.Add(SeaAnimals.Stingray.ToString());
            }
            
            if (_location == Area.Ice)
            {
                animals.Add(IceAnimals.SnowshoeHare.ToString());
                animals.Add(IceAnimals.ArcticFox.ToString());
            }
            
            return animals;
        }
        
        /// <summary>
        /// Splits 0..99 into equal buckets of 100/count and picks the bucket the random value falls
        /// in. Example with 3 animals: step is 33, value 50 gives 1.52, rounded up to 2, minus 1,
        /// so index 1. Value 0 gives -1, clamped to 0. With 6 animals, value 99 gives 6.19, so 7
        /// minus 1 is 6, clamped to 5.
        /// </summary>
        void GenerateAnimalToDivine()
        {
            if (animalToDivine != null)
            {
                return;
            }
            
            int maxValue = 100;
            int randomValue = UnityEngine.Random.Range(0, maxValue);
            int step = maxValue/generatedAnimals.Count;
            float stepsCount = (float)randomValue/(float)step;
            int stepsCountRounded = (int)Math.Ceiling(stepsCount) - 1;

            if (stepsCountRounded < 0)
            {
                stepsCountRounded = 0;
            }

            if (stepsCountRounded >= generatedAnimals.Count)
            {
                stepsCountRounded = generatedAnimals.Count - 1;
            }

            animalToDivine = generatedAnimals[stepsCountRounded];

            ProfilerUtils.Log("GenerateAnimalToDivine - " + animalToDivine);
        }

        /// <summary>
        /// _failed only moves from false to true, so one wrong pick fails the round even if a later
        /// pick is correct.
        /// </summary>
        void ProcessAnimalClick(string selectedAnimal)
        {
            _selectedAnimal = selectedAnimal;

            if (OnAnimalClicked != null)
                OnAnimalClicked(animalToDivine == _selectedAnimal, selectedAnimal);

            if (_failed == false)
            {
                _failed = animalToDivine != _selectedAnimal;
            }
        }

        /// <summary>
        /// A correct pick always counts as played but counts as won only if the round had no wrong
        /// pick. Example at level 1 (minPlays 10, minSuccess 7): after 10 correct rounds with 7
        /// right on the first try, the level becomes 2 and both counters reset.
        /// </summary>
        void ProcessAnimalSelectionLogic()
        {
            if (animalToDivine == _selectedAnimal)
            {
        		_playedGamesCount ++;
                ProfilerUtils.Log("Matched");
                
                if (_failed == false)
                {
                	_wonGamesCount ++;
                }
                
                ProfilerUtils.Log("Played - " + _playedGamesCount + " from " + levelConfig.minPlays);
                ProfilerUtils.Log("Won - " + _wonGamesCount + " from " + levelConfig.minSuccess);

        		if (_playedGamesCount >= levelConfig.minPlays &&
        			_wonGamesCount >= levelConfig.minSuccess)
        		{
        			// At MAX_LEVEL the counters still reset and the config is rebuilt, but the
        			// level stays.
        			if (_difficultyLevel < MAX_LEVEL)
        			{
                		ProfilerUtils.Log("New difficulty level", 2, 100);
                        _difficultyLevel++;
                        _currentUser.IncrementDifficultyLevel(MiniGame.Trivia, _location);
                        
                        if (_difficultyLevel != TRIVIA_SOUNDS_LEVEL)
                        {
	                        _currentUser.SetNewDiffucultyLevelMessage(MiniGame.Trivia, 1, _location);
                        }
                        else
                        {
                        	Config.WasTriviaSoundPlayed = false;
                        }
        			}
        			
        			// The new config takes effect at the next StartRound, which can be the call
        			// just below.
        			generateLevelConfig = true;
                    _wonGamesCount = 0;
                    _playedGamesCount = 0;
        		}

                // The user's totals rise on every correct pick regardless of _failed, and are
                // saved together with any level change.
                _currentUser.IncrementWonTimesCount(MiniGame.Trivia, _location);
                _currentUser.IncementPlayedTimes(MiniGame.Trivia, _location);
        		UsersModel.Save();

                if (currentRound >= MAX_ROUNDS)
                {
                	ProfilerUtils.Log("Finish");
                    
					// The callbacks are cleared only when OnGameFinished was set, and listeners
					// must subscribe again for the next game.
					if (OnGameFinished != null)
					{
						OnGameFinished(0f);
                        OnRoundStarted = null;
                        OnGameFinished = null;
                        OnAnimalClicked = null;
                    }
                }
                else
                {
                    StartRound();
                }
            }
            else
            {
                // The round stays open, so the player can keep picking until the target is found.
                ProfilerUtils.Log("Selected wrong animal");
                _failed = true;
            }
        }

		/// <summary>
		/// Levels 1–4 use name mode and 5–8 use sound mode; both halves step the animal count from
		/// 2 to 5, with 7 wins out of 10 plays needed. Any other level leaves a config with default
		/// fields, so zero animals and name mode.
		/// </summary>
		void InitLevelConfig(int level)
        {
            levelConfig = new TriviaLevelConfig();
            
            switch (level)
            {
                case 1:
                    levelConfig.SetData(1, TriviaMinigameType.TriviaMinigameName, 0, 2, 10, 1, 7);
                    break;
                    
                case 2:
                    levelConfig.SetData(2, TriviaMinigameType.TriviaMinigameName, 0, 3, 10, 1, 7);
                    break;
                    
                case 3:
                    levelConfig.SetData(3, TriviaMinigameType.TriviaMinigameName, 0, 4, 10, 2, 7);
                    break;
                    
                case 4:
                    levelConfig.SetData(4, TriviaMinigameType.TriviaMinigameName, 0, 5, 10, 2, 7);
                    break;
                    
                case 5:
                	levelConfig.SetData(5, TriviaMinigameType.TriviaMinigameSound, 0, 2, 10, 1, 7);
                    break;
                    
                case 6:
                	levelConfig.SetData(6, TriviaMinigameType.TriviaMinigameSound, 0, 3, 10, 1, 7);
                    break;
                    
                case 7:
                	levelConfig.SetData(7, TriviaMinigameType.TriviaMinigameSound, 0, 4, 10, 2, 7);
                    break;
                    
                case 8:
                	levelConfig.SetData(8, TriviaMinigameType.TriviaMinigameSound, 0, 5, 10, 2, 7);
                    break;
            }
            
            // None of the shown levels uses Random, but this branch would turn it into Name or
            // Sound with equal odds.
            if (levelConfig.minigameType == TriviaMinigameType.TriviaMinigameRandom)
            {
                levelConfig.minigameType = UnityEngine.Random.Range(0, 2) == 0 ? 
                    TriviaMinigameType.TriviaMinigameName : TriviaMinigameType.TriviaMinigameSound;
            }
        }
    }

    /// <summary>
    /// Holds the values for one difficulty level; the trivia model reads animals, minigameType,
    /// minPlays and minSuccess.
    /// </summary>
    class TriviaLevelConfig
    {
		public int level;
		public MinigameTriviaModel.TriviaMinigameType minigameType;
		public int pieces;
		
    	public int animals;
		public int minPlays;
		public int maxMoves;
		
		public int minSuccess;

		public TriviaLevelConfig()
		{
		}

		/// <summary>
		/// Arguments arrive in the order level, type, pieces, animals, minPlays, maxMoves,
		/// minSuccess, which is the order the calls in InitLevelConfig follow.
		/// </summary>
		public void SetData(int _level, MinigameTriviaModel.TriviaMinigameType _minigameType, int _pieces, int _animals, int _minPlays, int _maxMoves, int _minSuccess)
		{
			level = _level;
			minigameType = _minigameType;
			pieces = _pieces;
			
			animals = _animals;
			minPlays = _minPlays;
			maxMoves = _maxMoves;
			
			minSuccess = _minSuccess;
		}
    }
}
