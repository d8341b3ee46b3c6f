/*
 * Runs a memory game: the board is a list of animal names, each used twice, and the player turns
 * over two cards per move trying to find pairs. Initialize loads the level settings from the
 * payload, selects the area's animals (excluding two per area), shuffles them into the board, and
 * gives each distinct animal a number in the parallel backgrounds list. Each click goes through
 * HandlePieceClick and the item's open and close callbacks, which together make sure only two
 * cards are handled at once. When the board is empty, GameFinished updates the user's play, win
 * and difficulty counts, saves, and raises OnGameFinished.
 */
using System.Collections.Generic;
using UnityEngine;

using Velterel.Constants;
using Velterel.Service;
using System;

namespace Velterel.Model
{
    public class MinigameMemoTestModel : IMinigameMemoTestModel
    {
        /// <summary>
        /// Highest level; a won game at this level resets the counters instead of counting toward
        /// another level.
        /// </summary>
        private const int MAX_LEVEL = 7;
        /// <summary>
        /// Static hooks for other code: the game ended, two cards were compared (true on a match),
        /// and a new level's popup should show, which passes that level's animal count.
        /// </summary>
        public static Action OnGameFinished;
        public static Action<bool> OnPiecesCompared;
        public static Action<int> ShowNewDifficultyLevelPopup;

        /// <summary>
        /// Static so CheckNewLevelPopup can read it; GameFinished sets it to null.
        /// </summary>
        private static User _currentUser;
        private MemoTestItem _firstItem;
        private MemoTestItem _secondItem;
        /// <summary>
        /// Static for the same reason; it holds the settings of the current level and is also
        /// cleared when a game finishes.
        /// </summary>
        private static MemoLevelConfig levelConfig;
        private int _madeMovesCount;

        private int _difficultyLevel;
        /// <summary>
        /// Taken from the payload at Initialize and updated locally by GameFinished, alongside the
        /// user's stored counts.
        /// </summary>
        private int _gamesPlayedCount = 0;
        private int _wonGamesCount = 0;
        private static Area _location;

        /// <summary>
        /// _isOpening blocks clicks while a card's open animation is running; _openedCount (0–2)
        /// counts the face-up cards of the current move.
        /// </summary>
        private bool _isOpening = false;
        private int _openedCount = 0;

        /// <summary>
        /// Area name mapped to two animal names left out of this game for that area; filled by
        /// InitDiscardedAnimals.
        /// </summary>
        private Dictionary<string, string[]> _discardedAnimals = new Dictionary<string, string[]>();

        [Inject]
        public IUsersModel UsersModel { get; set; }

        /// <summary>
        /// pieces holds one animal name per card, and a matched pair is removed from it.
        /// backgrounds holds the per-card numbers built by CreateBackgrounds; it is not shortened
        /// on a match.
        /// </summary>
        private static List<string> pieces = new List<string>();
        private static List<int> backgrounds = new List<int>();

        public MinigameMemoTestModel()
        {
        }

        /// <summary>
        /// Resets the click state and move count, loads level settings, then builds a fresh board.
        /// InitDiscardedAnimals must run before GetAnimals, which looks up the area's entry.
        /// </summary>
        void IMinigameMemoTestModel.Initialize(object data)
        {
            _currentUser = UsersModel.GetCurrentUser();

            _openedCount = 0;
            _isOpening = false;

            var miniGameParams = data as Velterel.Controller.MiniGamePayloads.MiniGameParams;
            _difficultyLevel = miniGameParams.Difficulty;
            _gamesPlayedCount = miniGameParams.GamesPlayed;
            _wonGamesCount = miniGameParams.WonGamesCount;
            _location = miniGameParams.Location;

            ProfilerUtils.Log("MemoTestLogicController.Init - " + _difficultyLevel + " | " + _gamesPlayedCount + " | " + _wonGamesCount);

            _madeMovesCount = 0;

            InitLevelConfig(_difficultyLevel);
            
            InitDiscardedAnimals();

            pieces = new List<string>();
            // Example at level 1: 4 cards and 2 animals, so the first two animals left for the
            // area each appear twice.
            PlacePieces(levelConfig.pieces, GetAnimals(levelConfig.animals, _location.ToString()));

            CreateBackgrounds();
        }
        
        void IMinigameMemoTestModel.PieceSelected(MemoTestItem item)
        {
            HandlePieceClick(item);
        }

        /// <summary>
        /// Copies the area's animal names, removes the two names listed for that area, and returns
        /// the first animalsCount remaining names in list order, so the selection is not random.
        /// </summary>
        private List<string> GetAnimals(int animalsCount, string locationKey)
		{
			var areaAnimals = new List<string>(Config.GetAreaAnimals(locationKey));
			var discardedAnimals = _discardedAnimals[locationKey];
			for(int i = 0; i < discardedAnimals.Length; i++)
			{
				areaAnimals.RemoveAt(areaAnimals.IndexOf(discardedAnimals[i]));
			}
			
			var animals = new List<string>();
			for(int i = 0; i < animalsCount; i++)
			{
				animals.Add(areaAnimals[i]);
			}
			
			return animals;
		}
		
		/// <summary>
		/// Arguments are level, cards, distinct animals, minPlays, maxMoves, minSuccess. The card
		/// count is always twice the animal count. A level outside 1–7 leaves every value at 0.
		/// </summary>
		private void InitLevelConfig(int level)
		{
			levelConfig = new MemoLevelConfig();
			switch(level)
			{
				case 1:
					// Level 1: 4 cards, 2 animals; to go up, a player needs 5 games played and 4
					// wins, and a win means at most 4 moves.
					levelConfig.SetData(1, 4,  2,  5,  4, 4     );
					break;
				case 2:
					levelConfig.SetData(2, 6,  3,  5,  6, 4     );
					break;
				case 3:
					levelConfig.SetData(3, 8,  4,  4,  10, 4    );
					break;
				case 4:
					levelConfig.SetData(4, 10, 5,  4,  12, 3    );
					break;
				case 5:
					levelConfig.SetData(5, 12, 6,  3,  16, 3    );
					break;
				case 6:
					levelConfig.SetData(6, 14, 7,  3,  20, 3    );
					break;
				case 7:
					levelConfig.SetData(7, 16, 8,  0,  0, 0     );
					break;
			}
		}

        public static List<string> GetPiecesList()
        {
            return pieces;
        }

        public static List<int> GetAnimalsBackgrounds()
        {
            return backgrounds;
        }

        /// <summary>
        /// Shows the new-level popup once: if the user's flag is 1, it raises the event with the
        /// current level's animal count and clears the flag. The cleared flag is only persisted by
        /// a later save.
        /// </summary>
        public static void CheckNewLevelPopup()
        {
            if(_currentUser.NewDifficultyLevelMsg[MiniGame.Memotest][_location] == 1)
            {
                if(ShowNewDifficultyLevelPopup != null)
                {
                    ShowNewDifficultyLevelPopup(levelConfig.animals);
                }
                _currentUser.SetNewDiffucultyLevelMessage(MiniGame.Memotest, 0, _location);
            }
        }

        /// <summary>
        /// Handles one card click and starts its open animation; the compare happens later, in
        /// OnItemOpened, once the second card has finished opening.
        /// </summary>
        public void HandlePieceClick(MemoTestItem clickedPiece)
        {
            ProfilerUtils.Log("HandlePieceClick - " + clickedPiece.AnimalName);

            // Clicks are ignored while a card is opening, or while two cards are face up and
            // waiting to be compared or closed.
            if(_isOpening) return;
            if(_openedCount >= 2) return;

            // Clicking a card that is already face up neither opens it again nor counts a move.
            if(_firstItem == clickedPiece || _secondItem == clickedPiece)
            {
                ProfilerUtils.Log("Item already opened");
                return;
            }

            _isOpening = true;
            ProfilerUtils.Log("Moves left - " + (levelConfig.maxMoves - _madeMovesCount));

            // Only the second card of a pair counts as a move, so a perfect game uses one move per
            // animal.
            if(_openedCount == 0)
            {
                _firstItem = clickedPiece;
            }
            else
            {
                _secondItem = clickedPiece;
                _madeMovesCount++;
            }

            // The handler is attached before OpenItem so the callback is not missed if the item
            // reports being opened right away.
            clickedPiece.OnOpened += OnItemOpened;
            clickedPiece.OpenItem();

            // play SFX
            SoundService.PlaySound("sfx_memory_game_flip_01", SoundService.SoundType.SFX);
        }

        /// <summary>
        /// A match removes both names from pieces and frees the click state immediately. A mismatch
        /// schedules both cards to close after 1.5 seconds, keeping _openedCount at 2 so clicks
        /// stay blocked until then.
        /// </summary>
        private void ComparePieces()
        {
            var matched = false;

            if(_firstItem.AnimalName == _secondItem.AnimalName)
            {
                ProfilerUtils.Log("ComparePieces. MATCH");
                
                // Both cards share a name, so this removes two entries with that name. Example:
                // [A, B, A, B] becomes [B, B].
                var index1 = pieces.IndexOf(_firstItem.AnimalName);
                pieces.RemoveAt(index1);
                var index2 = pieces.IndexOf(_secondItem.AnimalName);
                pieces.RemoveAt(index2);

                ProfilerUtils.Log("Items left - " + pieces.Count);
                _firstItem = null;
                _secondItem = null;
                _openedCount = 0;
                matched = true;

                // When the last pair is found, the game ends and OnPiecesCompared is not raised
                // for that pair.
                if(pieces.Count == 0)
                {
                    GameFinished();
                    return;
                }
            }
            else
            {
                // Only the first card listens for closing; its callback resets the state of both
                // cards, since both close after the same delay.
                _firstItem.OnClosed += OnItemClosed;
                _firstItem.CloseWithDelay(1.5f);
                _secondItem.CloseWithDelay(1.5f);
            }
            
            if(OnPiecesCompared != null)
            {
                OnPiecesCompared(matched);
            }
        }

        /// <summary>
        /// Detaches itself so a card opened again later does not call this twice. Once the second
        /// card is up, it triggers the comparison.
        /// </summary>
        private void OnItemOpened(MemoTestItem item)
        {
            item.OnOpened -= OnItemOpened;

            _isOpening = false;
            _openedCount++;
            if(_openedCount == 2)
            {
                ComparePieces();
            }
        }

        /// <summary>
        /// Detaches itself and clears both selections so the next click starts a new pair.
        /// </summary>
        private void OnItemClosed(MemoTestItem item)
        {
            item.OnClosed -= OnItemClosed;
            _openedCount = 0;
            _isOpening = false;
            _firstItem = null;
            _secondItem = null;
        }

        /// <summary>
        /// Fills pieces with piecesCount empty slots, then places each animal twice. A random pass
        /// tries up to 100 slot draws, placing names from the end of the list into empty slots; the
        /// loop after it fills any slots still empty in list order.
        /// </summary>
        private void PlacePieces(int piecesCount, List<string> animals)
        {
            for(int i = 0; i < piecesCount; i++)
            {
                pieces.Add(null);
            }

            // Appends the list to itself so each animal appears twice; the total then equals the
            // card count.
            animals.AddRange(animals);

            // j counts the names still to place and also indexes the next one, taken from the back
            // of the list.
            int iterator = 100;
            int j = animals.Count;
            while(iterator > 0 && j > 0)
            {
                iterator--;
                int pieceIndex = UnityEngine.Random.Range(0, piecesCount - 1);
                if(pieces[pieceIndex] == null)
                {
                    pieces[pieceIndex] = animals[j - 1];
                    j--;
                }
            }

            // Places the remaining names into the remaining empty slots, from first to last, until
            // j reaches 0.
            if(j != 0)
            {
                for(int i = 0; i < pieces.Count; i++)
                {
                    if(pieces[i] == null)
                    {
                        pieces[i] = animals[j - 1];
                        j--;
                    }

                    if(j <= 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each distinct animal a number starting at 1, in order of first appearance, so both
        /// cards of a pair share it. Example: [B, A, A, B] gives [1, 2, 2, 1].
        /// </summary>
        private void CreateBackgrounds()
        {
            backgrounds.Clear();
            int counter = 0;
            Dictionary<string, int> usedAnimals = new Dictionary<string, int>();

            for(int i = 0; i < pieces.Count; i++)
            {
                if(!usedAnimals.ContainsKey(pieces[i]))
                {
                    counter++;
                    usedAnimals[pieces[i]] = counter;
                    backgrounds.Add(counter);
                }
                else
                {
                    backgrounds.Add(usedAnimals[pieces[i]]);
                }
            }
        }

        /// <summary>
        /// Records the play and, if the game was won, updates wins and may raise the level. It then
        /// saves, raises OnGameFinished, and clears the shared state, so CheckNewLevelPopup and the
        /// static getters have nothing to work with until the next Initialize.
        /// </summary>
        private void GameFinished()
        {
            ProfilerUtils.Log("GameFinished");
            _gamesPlayedCount++;
            
            _currentUser.IncementPlayedTimes(MiniGame.Memotest, _location);
            // A game is won when the moves used do not exceed the level's maxMoves; a lost game
            // changes only the play count.
            if(_madeMovesCount <= levelConfig.maxMoves)
            {
                ProfilerUtils.Log("Game win");
                
                var isLevelNeedsReset = false;

                // At the top level, a win resets the counters and adds no win.
                if(_difficultyLevel >= MAX_LEVEL)
                {
                    isLevelNeedsReset = true;
                }
                else
                {
                    _wonGamesCount++;
                    _currentUser.IncrementWonTimesCount(MiniGame.Memotest, _location);
                    // Uses the local counts from the payload. Example at level 1: a fifth game
                    // won, with 4 wins in total, moves to level 2, sets the popup flag and resets
                    // both counters.
                    if(_gamesPlayedCount >= levelConfig.minPlays && _wonGamesCount >= levelConfig.minSuccess)
                    {
                        ProfilerUtils.Log("New Difficulty level");
                        _difficultyLevel++;
                        _currentUser.IncrementDifficultyLevel(MiniGame.Memotest, _location);
                        InitLevelConfig(_difficultyLevel);
                        _currentUser.SetNewDiffucultyLevelMessage(MiniGame.Memotest, 1, _location);
                        isLevelNeedsReset = true;
                    }
                }
                
                if(isLevelNeedsReset)
                {
                    _gamesPlayedCount = 0;
                    _wonGamesCount = 0;
                    _currentUser.ResetPlayedGamesCount(MiniGame.Memotest, _location);
                    _currentUser.ResetWonGamesCount(MiniGame.Memotest, _location);
                }
            }
            else
            {
                ProfilerUtils.Log("Game fail");
            }

            // play SFX
            SoundService.PlaySound("sfx_sfx_tracing_candy_finish", SoundService.SoundType.SFX);

            SaveData();

            if(OnGameFinished != null)
            {
                OnGameFinished();
            }

            // Shared state is cleared after the event, so handlers of OnGameFinished can still
            // read pieces and backgrounds.
            _currentUser = null;
            levelConfig = null;
            pieces.Clear();
            backgrounds.Clear();
        }

        /// <summary>
        /// Ends the game if no cards remain, and otherwise reports a match through
        /// OnPiecesCompared.
        /// </summary>
        private void OnMatchedItemOpened()
        {
            if(pieces.Count == 0)
            {
                GameFinished();
            }
            else
            {
                if(OnPiecesCompared != null)
                {
                    OnPiecesCompared(true);
                }
            }
        }

        /// <summary>
        /// Saves all user data through the injected users model, including the counters changed in
        /// GameFinished.
        /// </summary>
        private void SaveData()
        {
            UsersModel.Save();
        }
        
        /// <summary>
        /// Lists the two animals per area that GetAnimals leaves out. The entries are overwritten
        /// with the same values each time Initialize runs.
        /// </summary>
        private void InitDiscardedAnimals()
        {
            _discardedAnimals[Area.Jungle.ToString()] = new string[] {JungleAnimals.Crocodile.ToString(), JungleAnimals.Elephant.ToString()};
            _discardedAnimals[Area.Home.ToString()] = new string[] {HomeAnimals.Iguana.ToString(), HomeAnimals.Turtle.ToString()};
            _discardedAnimals[Area.Farm.ToString()] = new string[] {FarmAnimals.Rooster.ToString(), FarmAnimals.Chick.ToString()};
            _discardedAnimals[Area.Sea.ToString()] = new string[] {SeaAnimals.SwordFish.ToString(), SeaAnimals.Stingray.ToString()};
            _discardedAnimals[Area.Forest.ToString()] = new string[] {ForestAnimals.Deer.ToString(), ForestAnimals.Woodpecker.ToString()};
            _discardedAnimals[Area.Birds.ToString()] = new string[] {BirdsAnimals.Condor.ToString(), BirdsAnimals.Toucan.ToString()};
            _discardedAnimals[Area.Insects.ToString()] = new string[] {InsectsAnimals.Centipede.ToString(), InsectsAnimals.Dragonfly.ToString()};
            _discardedAnimals[Area.Ice.ToString()] = new string[] {IceAnimals.Orca.ToString(), IceAnimals.Whale.ToString()};
        }
    }

    /// <summary>
    /// Plain holder for one level's settings, filled by SetData; fields stay 0 until then.
    /// </summary>
    class MemoLevelConfig
    {
        public int level;
        public int pieces;
        public int animals;
        public int minPlays;
        public int maxMoves;
        public int minSuccess;

        public MemoLevelConfig()
        {
        }

        public void SetData(int _level, int _pieces, int _animals, int _minPlays, int _maxMoves, int _minSuccess)
        {
            level = _level;
            pieces = _pieces;
            animals = _animals;
            minPlays = _minPlays;
            maxMoves = _maxMoves;
            minSuccess = _minSuccess;
        }
    }
}
