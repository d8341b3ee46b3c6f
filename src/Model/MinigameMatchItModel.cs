/*
 * Runs a match game on a board of rows, where each row holds piece indices 0–3 into an area's
 * four-animal set, and exactly one of them, _validPairIndex, is the correct choice in every row.
 * Initialize loads the current user, difficulty and area, picks a level layout and builds the
 * rows. PieceSelected then shrinks rows as the player picks and counts wrong picks, and Reset
 * scores the round, may raise the stored difficulty, saves, and builds a new board. All board
 * state lives in static fields, so the static getters expose the current board without an
 * instance, and they are only meaningful after Initialize has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Velterel.Constants;

namespace Velterel.Model
{
    public class MinigameMatchItModel : IMinigameMatchItModel
    {
        /// <summary>
        /// Tags each row with the kind of piece it shows; the row contents are still plain animal
        /// indices.
        /// </summary>
        public enum PieceType
        {
            Head,
            Body,
            Food,
			Place
        }

        /// <summary>
        /// One row of the current layout: its piece type and how many pieces it shows, which
        /// PieceSelected rewrites as pieces are removed.
        /// </summary>
        private class RowData
        {
            public PieceType Type { get; private set; }
            public int Count { get; private set; }

            public RowData(PieceType type, int count)
            {
                Type = type;
                Count = count;
            }
        }

        /// <summary>
        /// A full layout: the rows plus the thresholds Reset checks, namely games played
        /// (MinPlays), wrong picks allowed for a win (MaxMoves) and wins needed (MinSuccess) before
        /// difficulty goes up.
        /// </summary>
        private class LevelData
        {
            public List<RowData> RowsData { get; private set;}
            public int MinPlays { get; private set; }
            public int MaxMoves { get; private set; }
            public int MinSuccess { get; private set;}

            public LevelData(List<RowData> rowsData, int minPlays, int maxMoves, int minSuccess)
            {
                RowsData = rowsData;
                MinPlays = minPlays;
                MaxMoves = maxMoves;
                MinSuccess = minSuccess;
            }
        }

        /// <summary>
        /// SetLevelData clamps any higher difficulty down to this value.
        /// </summary>
        private const int MAX_DIFFICULTY = 10;
        /// <summary>
        /// Size of the animal set per area; each row draws distinct indices from 0 to MAX_PIECES -
        /// 1, and every entry of the area table has this many values.
        /// </summary>
        private const int MAX_PIECES = 4;
        private static int _difficulty;
        private static Area _area;
        private static List<List<int>> _pieces;
        private static LevelData _levelData;
        /// <summary>
        /// The correct animal index (0–3), shared by all rows; GenerateRow always inserts it, and
        /// PieceSelected compares picks against it.
        /// </summary>
        public static int _validPairIndex;

        /// <summary>
        /// Maps each area to four positions in that area's animal name list from Config; a valid
        /// pair index selects one of them. Built once and reused across instances.
        /// </summary>
        private static Dictionary<Area, int[]> _animalIndexData;
        private static bool _animalIndexDataInitialized = false;

        private User _currentUser;	
        /// <summary>
        /// Number of wrong picks since the last Reset; correct picks do not add to it.
        /// </summary>
        private int _movesCount;

        [Inject]
        public IUsersModel UsersModel { get; set; }

        /// <summary>
        /// Valid pair indices already used in the current cycle, so SetValidPair avoids repeating
        /// one until all four have been used.
        /// </summary>
        private static List<int> _savedRandomAnimals = new List<int>();

        /// <summary>
        /// Builds the lookup table on first use, then reads difficulty and area from the payload
        /// and builds the layout and rows. It does not call SetValidPair, so the rows are built
        /// around whatever _validPairIndex already holds (0 before any Reset).
        /// </summary>
        void IMinigameMatchItModel.Initialize(object data)
        {
            if (!_animalIndexDataInitialized)
            {
                InitAnimalIndexTable();
            }
            
            _currentUser = UsersModel.GetCurrentUser();
            
            var miniGameParams = data as Velterel.Controller.MiniGamePayloads.MiniGameParams;
            _difficulty = miniGameParams.Difficulty;
            _area = miniGameParams.Location;
            
            SetLevelData(_difficulty);

            GeneratePieces();
        }

        /// <summary>
        /// A correct pick collapses its row to the single valid index. A wrong pick removes that
        /// index from the row and counts one move; because row values are distinct, Remove drops
        /// exactly that piece.
        /// </summary>
        void IMinigameMatchItModel.PieceSelected(int rowIndex, int piece)
        {
            var row = _pieces[rowIndex];
            if(piece == _validPairIndex)
            {
                _pieces[rowIndex] = new List<int>();
                _pieces[rowIndex].Add(_validPairIndex);
            }
            else
            {
                row.Remove(piece);
                _movesCount++;
            }
            
            // GetPiecesCountFor reads counts from _levelData, not _pieces, so the layout is
            // rebuilt with each row's current length while keeping the original types and
            // thresholds.
            var newLevelRowsData = new List<RowData>();
            for(int i = 0; i < _levelData.RowsData.Count; i++)
            {
                var newRowData = new RowData(_levelData.RowsData[i].Type, _pieces[i].Count);
                newLevelRowsData.Add(newRowData);
            }
            
            _levelData = new LevelData(newLevelRowsData, _levelData.MinPlays, _levelData.MaxMoves, _levelData.MinSuccess);
        }
        
        /// <summary>
        /// Scores the round that just ended and prepares the next one; the order matters, because
        /// win and difficulty checks must read the old layout's thresholds before SetLevelData
        /// replaces them.
        /// </summary>
        void IMinigameMatchItModel.Reset()
        {
            _currentUser.IncementPlayedTimes(MiniGame.MatchIt, _area);
            
            // Example: at difficulty 1 MaxMoves is 1, so a round with one wrong pick still counts
            // as won, while two wrong picks do not.
            if(_movesCount <= _levelData.MaxMoves)
            {
                _currentUser.IncrementWonTimesCount(MiniGame.MatchIt, _area);
            }
            
            var playedTimesByMiniGame = _currentUser.PlayedTimesByMiniGame[MiniGame.MatchIt][_area];
            var wonTimesByMiniGame = _currentUser.WonTimesByMiniGame[MiniGame.MatchIt][_area];
            
            // With the table values, difficulty rises once the stored totals reach 10 plays and 7
            // wins for this game and area; the totals are read after the increments above.
            if(playedTimesByMiniGame >= _levelData.MinPlays && wonTimesByMiniGame >= _levelData.MinSuccess)
            {
                _currentUser.IncrementDifficultyLevel(MiniGame.MatchIt, _area);
            }
            
            UsersModel.Save();
            _movesCount = 0;
            // The next layout comes from the user's stored difficulty, which may have just
            // increased, and is clamped by SetLevelData.
            SetLevelData(_currentUser.DifficultyByMiniGame[MiniGame.MatchIt][_area]);
            // The valid pair is chosen before the rows are generated, because GenerateRow excludes
            // it from the random picks and then inserts it once.
            SetValidPair();
            GeneratePieces();
        }

        /// <summary>
        /// Turns the valid pair index into an animal name. Example: for Farm, index 2 selects
        /// position 8 of Farm's name list from Config.
        /// </summary>
        public static string GetRightAnimalName(Area area)
        {
            var areaAnimalsIndices = _animalIndexData[area];
			var animalIndex = areaAnimalsIndices[_validPairIndex];
            var animalsNames = Config.GetAreaAnimals(area.ToString());
            return animalsNames[animalIndex];
        }

        /// <summary>
        /// Prefixes the area's enum name to the animal name, e.g. "Farm" followed by the name found
        /// above.
        /// </summary>
        public static string GetRightAnimalFullName(Area area)
        {
            var animalName = GetRightAnimalName(area);
            return area.ToString() + animalName;
        }
        
        /// <summary>
        /// Returns the count stored in the layout, which PieceSelected keeps equal to the row's
        /// current length.
        /// </summary>
        public static int GetPiecesCountFor(int rowIndex)
        {
            return _levelData.RowsData[rowIndex].Count;
        }
        
        /// <summary>
        /// Checks the indices first, but that check only logs, so an out-of-range index still
        /// reaches the list access below.
        /// </summary>
        public static int GetPieceIndexAt(int row, int index)
        {
            CheckPieceIndex(row, index);
            return _pieces[row][index]; 
        }
        
        public static PieceType GetPiecesTypeFor(int rowIndex)
        {
            return _levelData.RowsData[rowIndex].Type;
        }
        
        /// <summary>
        /// Picks a new valid pair index not yet used in this cycle. Example: with {0, 2} used, a
        /// draw of 2 is retried and a draw of 3 is kept and recorded.
        /// </summary>
        public static void SetValidPair()
        {
            // Once all four indices have been used, the history is cleared so a new cycle can
            // start.
            if(_savedRandomAnimals.Count >= MAX_PIECES)
            {
                _savedRandomAnimals.Clear();
            }

            // At most 100 draws are made. If none finds an unused index, _validPairIndex keeps the
            // last value drawn and it is not recorded.
            var iterator = 100;
            while(iterator > 0)
            {
                iterator--;
                _validPairIndex = Random.Range(0, MAX_PIECES);

                if(_validPairIndex == MAX_PIECES)
                {
                    _validPairIndex = MAX_PIECES - 1;
                }
                
                if(_savedRandomAnimals.IndexOf(_validPairIndex) == -1)
                {
                    _savedRandomAnimals.Add(_validPairIndex);
                    break;
                }
            }
            
            ProfilerUtils.Log("SetValidPair - " + iterator);
        }
        
        public static int GetValidPairIndex()
        {
            return _validPairIndex;
        }
        
        /// <summary>
        /// Only the piece value is compared; the row argument is not used.
        /// </summary>
        public static bool IsValidPiece(int row, int piece)
        {
            return piece == _validPairIndex;
        }
        
        public static int GetDifficulty()
        {
            return _difficulty;
        }
        
        public static int GetRowsCount()
        {
            return _levelData.RowsData.Count;
        }
        
        /// <summary>
        /// Replaces _levelData with the layout for the given difficulty and stores the clamped
        /// value in _difficulty. A value that matches no case (for example 0 or a negative) leaves
        /// the previous layout in place.
        /// </summary>
        private void SetLevelData(int difficulty)
        {
            if(difficulty > MAX_DIFFICULTY)
            {
                difficulty = MAX_DIFFICULTY;
            }
            _difficulty = difficulty;
            
            // Every case has a Head row of 4 pieces first. Higher levels make the other rows
            // larger or add a third row; MaxMoves is 1 for levels 1–2 and 2 above that.
            switch(_difficulty)
            {
                case 1:
                    var rowsData = new List<RowData>();
                    var type1 = new RowData(PieceType.Head, 4);
                    var type2 = new RowData(PieceType.Body, 2);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    // The constructor arguments are rows, MinPlays, MaxMoves and MinSuccess, in
                    // that order.
                    _levelData = new LevelData(rowsData, 10, 1, 7);
                    break;
                case 2:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Body, 3);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    _levelData = new LevelData(rowsData, 10, 1, 7);
                    break;
                case 3:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Place, 2);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 4:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Place, 3);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 5:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Body, 3);
                    var type3 = new RowData(PieceType.Food, 2);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 6:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Body, 3);
                    type3 = new RowData(PieceType.Food, 3);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 7:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Body, 3);
                    type3 = new RowData(PieceType.Place, 2);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 8:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Body, 4);
                    type3 = new RowData(PieceType.Place, 3);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 9:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Place, 4);
                    type3 = new RowData(PieceType.Food, 3);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
                case 10:
                    rowsData = new List<RowData>();
                    type1 = new RowData(PieceType.Head, 4);
                    type2 = new RowData(PieceType.Place, 4);
                    type3 = new RowData(PieceType.Food, 4);
                    rowsData.Add(type1);
                    rowsData.Add(type2);
                    rowsData.Add(type3);
                    _levelData = new LevelData(rowsData, 10, 2, 7);
                    break;
            }
        }

        /// <summary>
        /// Creates a fresh board with one generated row per layout row, each sized by that row's
        /// Count.
        /// </summary>
        private void GeneratePieces()
        {
            _pieces = new List<List<int>>();
            for(var i = 0; i < GetRowsCount(); i++)
            {
                List<int> rowIndices = GenerateRow(_levelData.RowsData[i].Count);
                _pieces.Add(rowIndices);
            }
        }

        /// <summary>
        /// Builds one row of countNeeded distinct indices in random order, containing the valid
        /// index exactly once. Example: with countNeeded 3 and valid index 1, the candidates are
        /// {0, 2, 3}; two are drawn, say [3, 0], and 1 is inserted at a random position, giving [3,
        /// 1, 0].
        /// </summary>
        private List<int> GenerateRow(int countNeeded)
        {
            int i = 0;
            var row = new List<int>();
            var animalIndices = new List<int>();
            
            for(i = 0; i < MAX_PIECES; i++)
            {
                animalIndices.Add(i);
            }
            // Removing the valid index first ensures it is never drawn and so appears only once,
            // from the insert below.
            animalIndices.Remove(_validPairIndex);

            int randomIndex = 0;
            // One slot is kept for the valid index. Counts in the table are at most 4, so at most
            // 3 draws are taken from the 3 candidates, and each drawn value is removed so none
            // repeats.
            int generations = countNeeded - 1;
            for(i = 0; i < generations; i++)
            {
                randomIndex = Random.Range(0, animalIndices.Count);
                int animalIndex = animalIndices[randomIndex];
                row.Add(animalIndex);
                animalIndices.Remove(animalIndex);
            }

            // The upper bound is exclusive, so the insert position ranges over every gap, from
            // before the first piece to after the last.
            randomIndex = Random.Range(0, row.Count + 1);
            row.Insert(randomIndex, _validPairIndex);
            return row;
        }

        /// <summary>
        /// Only writes error logs; it neither throws nor changes any state.
        /// </summary>
        private static void CheckPieceIndex(int row, int index)
        {
            if(row < 0 || row >= _pieces.Count)
            {
                Debug.LogError("Row index not valid " + row + ", rows count is " + _pieces.Count);
            }
            
            if(index < 0 || index >= _pieces[row].Count)
            {
                Debug.LogError("Piece index not valid " + index + ", pieces count is " + _pieces[row].Count);
            }
        }
        
        /// <summary>
        /// Fills the per-area table of four name-list positions and sets the flag that stops
        /// Initialize from building it again.
        /// </summary>
        private static void InitAnimalIndexTable()
        {
            _animalIndexData = new Dictionary<Area, int[]>();
            _animalIndexData.Add(Area.Jungle,  new int [] { 0, 8, 5, 1});
            _animalIndexData.Add(Area.Home,    new int [] { 0, 9, 1, 6});
            _animalIndexData.Add(Area.Farm,    new int [] { 2, 1, 8, 0});
            _animalIndexData.Add(Area.Sea,     new int [] { 7, 3, 0, 4});
            _animalIndexData.Add(Area.Forest,  new int [] { 4, 6, 8, 3});
            _animalIndexData.Add(Area.Birds,   new int [] { 5, 7, 1, 8});
            _animalIndexData.Add(Area.Insects, new int [] { 2, 8, 5, 0});
            _animalIndexData.Add(Area.Ice,     new int [] { 9, 1, 2, 6});

            _animalIndexDataInitialized = true;
        }
    }
}
