/*
 * Holds one player's profile and play statistics, and turns them into a JSON string and back. A
 * user comes either from name, age and color, where Init fills every statistics map with starting
 * entries, or from a saved string read by ParseFrom. The increment, reset and flag methods then
 * change those maps and counters in place. Most of them index the maps directly, so they need the
 * keys that ResetValues or ParseFrom created. Serialize writes the same keys that ParseFrom reads,
 * and the two static guided-experience lists are shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Viperstudio.Utils;
using System.IO;
using System;
using Velterel.Constants;

namespace Velterel.Model
{
    /// <summary>
    /// Instance members describe one player. The two static guided-experience lists belong to the
    /// type as a whole and are never written by Serialize.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Top of the CurrentProgress cycle. From a fresh user, IncrementCurrentProgress gives 0,
        /// 1, 2, 3, 4, 5, then back to 1.
        /// </summary>
        public const int MaxProgress = 5;

        /// <summary>
        /// FOR MUSEUM ONLY GUIDED EXPERIENCE
        /// </summary>
        /// <value>The guided exp museum progress.</value>
        public static List<int> GuidedExpMuseumProgress = new List<int> ();

        /// <summary>
        /// For Fair only guided Experience
        /// </summary>
        public static List<int> GuidedExpFairProgress = new List<int> ();

        /// <summary>
        /// First of three parallel six-row palettes that share one color index. GetColorsFor takes
        /// the same row from each array, but it wraps the index by BaseColors.Length alone, so all
        /// three arrays must keep the same length.
        /// </summary>
        private static Color[] BaseColors =
        { 
            View.Utils.ColorUtil.FromHex ("12cf57"),
            View.Utils.ColorUtil.FromHex ("fee101"),
            View.Utils.ColorUtil.FromHex ("f95e26"),
            View.Utils.ColorUtil.FromHex ("27c8f2"),
            View.Utils.ColorUtil.FromHex ("f9a1b9"),
            View.Utils.ColorUtil.FromHex ("ae77f7"),
        };
        
        /// <summary>
        /// Second tone for each color index; its rows must stay aligned with BaseColors.
        /// </summary>
        private static Color[] SecondColors =
        { 
            View.Utils.ColorUtil.FromHex ("00a05a"),
            View.Utils.ColorUtil.FromHex ("f4cc14"),
            View.Utils.ColorUtil.FromHex ("e34d1a"),
            View.Utils.ColorUtil.FromHex ("37abd0"),
            View.Utils.ColorUtil.FromHex ("e093a7"),
            View.Utils.ColorUtil.FromHex ("ae77f7"),
        };

        /// <summary>
        /// Highlight tone for each color index; its rows must stay aligned with the other two
        /// palettes.
        /// </summary>
        private static Color[] ShineColors =
        { 
            View.Utils.ColorUtil.FromHex ("86e8ad"),
            View.Utils.ColorUtil.FromHex ("fff081"),
            View.Utils.ColorUtil.FromHex ("fa9770"),
            View.Utils.ColorUtil.FromHex ("93e4f9"),
            View.Utils.ColorUtil.FromHex ("fbd0da"),
            View.Utils.ColorUtil.FromHex ("ae77f7"),
        };

        /// <summary>
        /// These JSON key strings are shared by Serialize and ParseFrom. Changing one loses that
        /// field in profiles saved earlier, and for keys that ParseFrom reads without a ContainsKey
        /// check the whole parse throws.
        /// </summary>
        private const string NameKey = "name";
        private const string AgeKey = "age";
        private const string ColorIndexKey = "colorIndex";
        private const string AnimalIconIndexKey = "animalIconIndex";
        private const string IsSelectedKey = "isSelected";
        private const string IsDefaultKey = "isDefault";
        private const string TimesAppLaunchedKey = "timesAppLaunched";
        private const string MinutesPlayedKey = "minutesPlayed";
        private const string SuccessMovesKey = "successMoves";
        private const string FailMovesKey = "failMoves";
        private const string CurrentProgressKey = "currentProgress";
        private const string TicksStartKey = "ticksStart";
        private const string PlayedTimesByNumberKey = "playedTimesByNumber";
        private const string FinishedTracingsByNumberKey = "finishedTracingsByNumber";
        private const string FinishedTimesByMiniGameKey = "finishedTimesByMiniGame";
        private const string PlayedTimesByMiniGameKey = "playedTimesByMinigame";
        private const string WonTimesByMiniGameKey = "wonTimesByMinigame";
        private const string DifficultyByMiniGameKey = "difficultyByMinigame";
        private const string NewDifficultyLevelMsgKey = "newDifficultyLevelMsg";
        private const string QuittingTimesByMiniGameKey = "quittingTimesByMiniGame";
        private const string BirthdayMiniGamePlayedKey = "BirthdayMiniGamePlayed";
        private const string ChallengesKey = "Challenges";
        private const string AnimalsViewedKey = "AnimalsViewed";
        private const string FairTutorIconKey = "FairTutorIcon";
        private const string JungleAreaCompleteKey = "JungleAreaComplete";
        private const string FirstChallengeKey = "FirstChallenge";
        private const string IsFirstCollectibleKey = "IsFirstCollectible";
        private const string IsFirstFairKey = "IsFirstFair";
        private const string IsFirstMemotestKey = "IsFirstMemotest";
        private const string IsFirstMusicalKey = "IsFirstMusical";
        private const string IsMainMenuTutorCompletedKey = "IsMainMenuTutorCompleted";
        private const string IsFirstTriviaKey = "IsFirstTrivia";
        private const string IsAdultTutorialCompleteKey = "IsAdultTutorialComplete";
        private const string AreaTutorialIndexKey = "AreaTutorialIndex";
        private const string LastMainMenuIndexKey = "LastMainMenuIndex";

		#region Properties

        /// <summary>
        /// Per-animal completion flags for the jungle area, with 10 slots by default.
        /// CompleteJungleAreaAnimal writes 1 into a slot and CompleteJungleAreaAnimalCount sums the
        /// slots. ParseFrom can replace the array with one of whatever length the saved list has.
        /// </summary>
        private int[] jungleAreaAnimalsComplete = new int[10];
        public string Name{ get; private set; }

        public int Age{ get; private set; }

        public int ColorIndex{ get; private set; }

        public int AnimalIconIndex{ get; private set; }

        /// <summary>
        /// An int used as a 0/1 flag, set only through MarkAsSelected and MarkAsUnselected and
        /// saved as a number.
        /// </summary>
        public int IsSelected { get; private set; }

        /// <summary>
        /// A 0/1 flag. The empty-string constructor and CreateDefaultUser both set it to 1, and the
        /// other constructor defaults it to 0.
        /// </summary>
        public int IsDefault { get; private set; }

        public int TimesAppLaunched { get; private set; }

        public int MinutesPlayed { get; private set; }

        public int SuccessMoves { get; private set; }

        public int FailMoves { get; private set; }

        /// <summary>
        /// Starts at 0 after Init or Reset, then cycles from 1 to MaxProgress.
        /// </summary>
        public int CurrentProgress{ get; private set; }

        /// <summary>
        /// DateTime.Now.Ticks taken when the statistics were last reset. It is saved as a string
        /// and read back with long.Parse.
        /// </summary>
        public long TicksStart{ get; private set; }

        public int BirthdayMiniGamePlayed{ get; private set; }

        /// <summary>
        /// Current challenge number per area, starting at 0. ComlpeteChallengeFor raises it and
        /// GetCurrentChallenge reads it.
        /// </summary>
        public Dictionary<Area, int> Challenges{ get; private set; }

        /// <summary>
        /// Keyed by the strings in Config.NumbersList, with one entry per string from ResetValues
        /// or ParseFrom. IncrementPlayedTimes throws for any other key.
        /// </summary>
        public Dictionary<string, int> PlayedTimesByNumber{ get; private set; }

        public Dictionary<string, int> FinishedTracingsByNumber{ get; private set; }

        //Now Areawise
        public Dictionary<MiniGame, Dictionary<Area, int>> FinishedTimesByMiniGame{ get; private set; }

        /// <summary>
        /// Like the other five nested maps here, this holds one inner Area-to-int map per MiniGame
        /// value. ResetValues fills every game and area with 0, except difficulty, which starts at
        /// 1. The methods below index both levels directly, so a missing game or area throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<MiniGame, Dictionary<Area, int>> QuittingTimesByMiniGame{ get; private set; }

        public Dictionary<MiniGame, Dictionary<Area, int>> PlayedTimesByMiniGame{ get; private set; }

        public Dictionary<MiniGame, Dictionary<Area, int>> WonTimesByMiniGame{ get; private set; }

        /// <summary>
        /// Difficulty level per game and area. IncrementDifficultyLevel raises it and clears that
        /// pair's won and played counts.
        /// </summary>
        public Dictionary<MiniGame, Dictionary<Area, int>> DifficultyByMiniGame{ get; private set; }

        /// <summary>
        /// Integer flag per game and area. SetNewDiffucultyLevelMessage writes it, it starts at 0,
        /// and it is saved unchanged.
        /// </summary>
        public Dictionary<MiniGame, Dictionary<Area, int>> NewDifficultyLevelMsg{ get; private set; }

        /// <summary>
        /// Keyed by the area name followed by the animal string from Config.GetAreaAnimals. An
        /// entry appears only on its first view, with value 1.
        /// </summary>
        public Dictionary<string, int> AnimalsViewed{ get; private set; }

        public bool IsAdultTutorialComplete{ get; private set; }

        public bool IsMainMenuTutorCompleted{ get; private set; }

        public bool IsFairTutorIcon{ get; private set; }

        /// <summary>
        /// This and LastMainMenuIndex have public setters, unlike most properties here. Both are
        /// written by Serialize, and ParseFrom treats them as optional.
        /// </summary>
        public int AreaTutorialIndex { get; set; }

        public int LastMainMenuIndex { get; set; }

        public bool IsFirstChallenge { get; private set; }

        public bool IsFirstCollectible { get; private set; }

        public bool IsFirstFair { get; private set; }

        public bool IsFirstMemotest { get; private set; }

        public bool IsFirstMusical { get; private set; }

        public bool IsFirstTrivia { get; private set; }

		#endregion Properties

		#region PublicMethods

        /// <summary>
        /// Builds a fresh profile. Init stores the identity fields, picks a random icon for the
        /// color, and builds the statistics maps that the counter methods need.
        /// </summary>
        public User (string name, int age, int colorIndex, int isDefault = 0)
		{
            Init (name, age, colorIndex, isDefault);
        }

        /// <summary>
        /// Rebuilds a user from a string that Serialize produced. Null or empty input gives a
        /// default profile named with the literal "Player": age 2, color 0, marked default.
        /// ParseFrom throws if a required key is missing or a value does not parse.
        /// </summary>
        public User (string data)
		{
            if (string.IsNullOrEmpty (data)) {
                Init ("Player", 2, 0, 1);
            } else {
                ParseFrom (data);
            }
        }

        /// <summary>
        /// Same values as the empty-string constructor, except that the name is the localized entry
        /// for "Player".
        /// </summary>
        public static User CreateDefaultUser ()
		{
            return new User (LocalizationModel.GetStringFor ("Player"), 2, 0, 1);
        }

        /// <summary>
        /// Wraps the index by the palette length, so index 7 with six rows gives row 1. The index
        /// must not be negative, because the C# remainder keeps the sign of the dividend. Each call
        /// returns a new array of base, second and shine colors.
        /// </summary>
        public static Color[] GetColorsFor (int colorIndex)
		{
            colorIndex %= BaseColors.Length;
            return new Color[] { BaseColors [colorIndex],
                SecondColors [colorIndex],
                ShineColors [colorIndex]
            };
        }

        public void MarkAsSelected ()
		{
            IsSelected = 1;
        }

        public void MarkAsUnselected ()
		{
            IsSelected = 0;
        }

        /// <summary>
        /// Sets the flag to 1. Serialize saves it, ParseFrom restores it, and Reset leaves it
        /// alone.
        /// </summary>
        public void MarkAsBirthdayGamePlayed ()
		{
            BirthdayMiniGamePlayed = 1;
        }

        public Color[] GetColors ()
		{
            return GetColorsFor (ColorIndex);
        }

        /// <summary>
        /// The result depends only on Age and the game. Kodu and Memotest give 1 for ages 1–2, 2
        /// for ages 3–4 and 3 for ages 5 and up. MatchIt gives 1 for ages 1–3 and 2 for any other
        /// age, including 0. Every other game gets 1.
        /// </summary>
        public int GetDifficultyFor (MiniGame miniGame, Area area = Area.Jungle)
		{

            if (miniGame == MiniGame.Kodu || miniGame == MiniGame.Memotest) {
                switch (Age) {
                case 1:
                case 2:
                    return 1;
                case 3:
                case 4:
                    return 2;
                // Reached for ages below 1 and for ages 5 and up. Ages below 1 break out of the
                // switch and reach the final return of 1.
                default:
                    if (Age >= 5) {
                        return 3;
                    }
                    break;
                }
            } else if (miniGame == MiniGame.MatchIt) {
                if (Age >= 1 && Age <= 3) {
                    return 1;
                } else {
                    return 2;
                }
            }
            return 1;
        }

        public void IncrementAppLaunchedTimes ()
		{
            TimesAppLaunched++;
        }

        public void IncrementMinutesPlayed ()
		{
            MinutesPlayed++;
        }

        public void IncrementSuccessMoves ()
		{
            SuccessMoves++;
        }

        public void IncrementFailMoves ()
		{
            FailMoves++;
        }

        /// <summary>
        /// Example: 4 becomes 5, and 5 wraps to 1 rather than 0, so 0 appears only before the first
        /// increment.
        /// </summary>
        public void IncrementCurrentProgress ()
		{
            CurrentProgress = CurrentProgress < MaxProgress ? CurrentProgress + 1 : 1;
        }

        /// <summary>
        /// The number must be one of Config.NumbersList. Reading a missing key through the indexer
        /// throws instead of adding the key.
        /// </summary>
        public void IncrementPlayedTimes (string number)
		{
            PlayedTimesByNumber [number] = PlayedTimesByNumber [number] + 1;
        }

        /// <summary>
        /// Writes to the static list that every User shares, and adds the index only if it is
        /// absent. Calling it twice with 3 leaves a single 3.
        /// </summary>
        public void SetFairGuidedTutorial (int index)
		{
            if (GuidedExpFairProgress.IndexOf (index) == -1) {
                GuidedExpFairProgress.Add (index);
            }
        }

        /// <summary>
        /// Both keys must already exist. The ++ reads and writes the inner map in place.
        /// </summary>
        public void IncrementWonTimesCount (MiniGame miniGame, Area area)
		{
            WonTimesByMiniGame [miniGame] [area]++;
        }

        /// <summary>
        /// Same rule as IncrementPlayedTimes: a number outside Config.NumbersList throws.
        /// </summary>
        public void IncrementFinishedTracings (string number)
		{
            FinishedTracingsByNumber [number]++;
        }

        public void IncrementFinishedTimes (MiniGame miniGame, Area area)
		{
            FinishedTimesByMiniGame [miniGame] [area] = FinishedTimesByMiniGame [miniGame] [area] + 1;
        }

        public void IncrementQuittingTimes (MiniGame miniGame, Area area)
		{
            QuittingTimesByMiniGame [miniGame] [area] = QuittingTimesByMiniGame [miniGame] [area] + 1;
        }

        /// <summary>
        /// Increments the difficulty and resets count.
        /// </summary>
        public void IncrementDifficultyLevel (MiniGame miniGame, Area area)
		{
            // Clearing the counts afterwards makes them start again from 0 at each level. For
            // example, level 1 with 4 wins and 6 plays becomes level 2 with 0 wins and 0 plays.
            DifficultyByMiniGame [miniGame] [area]++;
            WonTimesByMiniGame [miniGame] [area] = 0;//Reset won count
            PlayedTimesByMiniGame [miniGame] [area] = 0;//Reset played count
        }

        /// <summary>
        /// Stores the flag as given, with no range check, replacing the value for that game and
        /// area.
        /// </summary>
        public void SetNewDiffucultyLevelMessage (MiniGame miniGame, int flag, Area area)
		{
            NewDifficultyLevelMsg [miniGame] [area] = flag;
        }

        public void IncementPlayedTimes (MiniGame miniGame, Area area)
		{
            PlayedTimesByMiniGame [miniGame] [area] = PlayedTimesByMiniGame [miniGame] [area] + 1;
        }

        /// <summary>
        /// Clears only the played count; the won count and the difficulty stay as they are.
        /// </summary>
        public void ResetPlayedGamesCount (MiniGame miniGame, Area area)
		{
            PlayedTimesByMiniGame [miniGame] [area] = 0;
        }

        public void ResetWonGamesCount (MiniGame miniGame, Area area)
		{
            WonTimesByMiniGame [miniGame] [area] = 0;
        }

        /// <summary>
        /// Finds the animal by its position in Config.GetAreaAnimals for the area's name, so
        /// animalIndex must be inside that array. The key is the area name joined to the animal
        /// string. An existing key goes up by one and a new key starts at 1.
        /// </summary>
        public void IncrementAnimalViewed (Area area, int animalIndex)
		{
            string[] animals = Config.GetAreaAnimals (area.ToString ());
            string animalKey = animals [animalIndex];
            string key = area.ToString () + animalKey;
            if (AnimalsViewed.ContainsKey (key)) {
                AnimalsViewed [key]++;
            } else {
                AnimalsViewed.Add (key, 1);
            }
        }

        /// <summary>
        /// ResetValues keeps name, age, color, icon, the selected and default flags,
        /// BirthdayMiniGamePlayed, the tutorial and first-time flags, and the jungle flags. It sets
        /// TicksStart to now, empties AnimalsViewed and sets every challenge back to 0.
        /// </summary>
        public void Reset ()
		{
            ResetValues ();
        }

        /// <summary>
        /// Copies the listed counters and the per-number counts by value. It loops over
        /// Config.NumbersList, so both users must hold every listed key. Fields not assigned here
        /// keep this user's values.
        /// </summary>
        public void CopyStatsFrom (User user)
		{
            TimesAppLaunched = user.TimesAppLaunched;
            MinutesPlayed = user.MinutesPlayed;
            SuccessMoves = user.SuccessMoves;
            CurrentProgress = user.CurrentProgress;
            TicksStart = user.TicksStart;


            BirthdayMiniGamePlayed = user.BirthdayMiniGamePlayed;

            for (int i = 0; i < Config.NumbersList.Length; i++) {
                PlayedTimesByNumber [Config.NumbersList [i]] = user.PlayedTimesByNumber [Config.NumbersList [i]];
                FinishedTracingsByNumber [Config.NumbersList [i]] = user.FinishedTracingsByNumber [Config.NumbersList [i]];
            }
            // Game keys are enum names parsed back to values, so every MiniGame value must be a
            // key in the source user's maps. The inner maps are assigned by reference, so later
            // changes made through either user show in both.
            string[] miniGames = Enum.GetNames (typeof(MiniGame));

            for (int i = 0; i < miniGames.Length; i++) {
                MiniGame miniGame = (MiniGame) Enum.Parse (typeof(MiniGame), miniGames [i]);
                FinishedTimesByMiniGame [miniGame] = user.FinishedTimesByMiniGame [miniGame];
                QuittingTimesByMiniGame [miniGame] = user.QuittingTimesByMiniGame [miniGame];
            }
        }

        /// <summary>
        /// Raises the area's challenge number by one. The area must already be a key.
        /// InitChallengesList adds every area, but a parsed profile holds only the areas that were
        /// saved.
        /// </summary>
        public void ComlpeteChallengeFor (Area area)
		{
            Challenges [area]++;
        }

        public int GetCurrentChallenge (Area area)
		{
            return Challenges [area];
        }

        /// <summary>
        /// Paired with DisableFairTutorialIcon. The flag is saved under FairTutorIconKey and Reset
        /// leaves it alone.
        /// </summary>
        public void EnableFairTutorialIcon ()
		{
            IsFairTutorIcon = true;
        }

        public void DisableFairTutorialIcon ()
		{

            IsFairTutorIcon = false;
        }

        /// <summary>
        /// This and the setters that follow only ever set their flag to true. Nothing in this class
        /// clears them, Reset included.
        /// </summary>
        public void FirstChallengeComplete ()
		{
            IsFirstChallenge = true;
        }

        public void UserGotFirstCollectible ()
		{
            IsFirstCollectible = true;
        }

        public void FirstMemotestEnter ()
		{
            IsFirstMemotest = true;
        }

        public void FirstMusicalEnter ()
		{
            IsFirstMusical = true;
        }

        public void FirstFairEnter ()
		{
            IsFirstFair = true;
        }

        public void FirstTriviaComplete ()
		{
            IsFirstTrivia = true;
        }

        public void AdultTutorialComplete ()
		{
            IsAdultTutorialComplete = true;
        }

        public void MainMenuTutorCompleted ()
		{
            IsMainMenuTutorCompleted = true;
        }

        /// <summary>
        /// Sets up tutorial area index (tutorialIndex)
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetAreaTutorialIndex (int index)
		{
            // The index is stored without a check, and LastMainMenuIndex is set only through its
            // property.
            AreaTutorialIndex = index;
        }

        /// <summary>
        /// Sums the slots rather than counting the nonzero ones. With slots 2 and 5 set to 1 the
        /// result is 2, while a parsed array holding other values adds those values.
        /// </summary>
        public int CompleteJungleAreaAnimalCount ()
		{
            int count = 0;

            for (int i = 0, len = jungleAreaAnimalsComplete.Length; i < len; i++) {
                count += jungleAreaAnimalsComplete [i];
            }

            return count;
        }

        /// <summary>
        /// Makes a new 10-slot array when the field is null. The index must fit the array's current
        /// length, which can differ from 10 after ParseFrom. Setting a slot that is already 1
        /// leaves the count unchanged.
        /// </summary>
        public void CompleteJungleAreaAnimal (int index)
		{
            if (jungleAreaAnimalsComplete == null) {
                jungleAreaAnimalsComplete = new int[10];
            }
            jungleAreaAnimalsComplete [index] = 1;
        }

        /// <summary>
        /// Flattens the profile into a tree of objects with string keys and passes it to
        /// Json.Serialize. Every key written here is one that ParseFrom reads back.
        /// </summary>
        public string Serialize ()
		{
            Dictionary<string, object> infoJson = new Dictionary<string, object> ();
            infoJson.Add (NameKey, Name);
            infoJson.Add (AgeKey, Age);
            infoJson.Add (BirthdayMiniGamePlayedKey, BirthdayMiniGamePlayed);
            infoJson.Add (ColorIndexKey, ColorIndex);
            infoJson.Add (AnimalIconIndexKey, AnimalIconIndex);
            infoJson.Add (IsSelectedKey, IsSelected);
            infoJson.Add (IsDefaultKey, IsDefault);
            infoJson.Add (TimesAppLaunchedKey, TimesAppLaunched);
            infoJson.Add (MinutesPlayedKey, MinutesPlayed);
            infoJson.Add (SuccessMovesKey, SuccessMoves);
            infoJson.Add (FailMovesKey, FailMoves);
            infoJson.Add (CurrentProgressKey, CurrentProgress);
            // TicksStart goes out as a string. ParseFrom runs long.Parse on the value's text, so a
            // string or a number both read back.
            infoJson.Add (TicksStartKey, TicksStart + "");
            infoJson.Add (PlayedTimesByNumberKey, PlayedTimesByNumber);
            infoJson.Add (FinishedTracingsByNumberKey, FinishedTracingsByNumber);
            // Challenges and the two per-number maps are added unconverted, so their key format
            // depends on Json.Serialize. ParseFrom reads Challenges keys with Enum.Parse, which
            // takes either an area name or its number as text.
            infoJson.Add (ChallengesKey, Challenges);

            //Dictionaires Serialization- Area wise ( MinigameWise)
            Dictionary<string, Dictionary<string, int>> FinishedTimesByMiniGame = new Dictionary<string, Dictionary<string, int>> ();
            // These locals share names with the properties, which is why the loop below reads the
            // live data through this.
            Dictionary<string, Dictionary<string, int>> QuittingTimesByMiniGame = new Dictionary<string, Dictionary<string, int>> ();
            Dictionary<string, Dictionary<string, int>> PlayedTimesByMiniGame = new Dictionary<string, Dictionary<string, int>> ();
            Dictionary<string, Dictionary<string, int>> WonTimesByMiniGame = new Dictionary<string, Dictionary<string, int>> ();
            Dictionary<string, Dictionary<string, int>> DifficultyByMiniGame = new Dictionary<string, Dictionary<string, int>> ();
            Dictionary<string, Dictionary<string, int>> NewDifficultyLevelMsg = new Dictionary<string, Dictionary<string, int>> ();

            string[] miniGames = Enum.GetNames (typeof(MiniGame));

            // Outer keys are MiniGame names. Inner keys are each Area's numeric value as text,
            // because the foreach variable is an int, so area names never appear. ParseFrom
            // expects exactly that: it runs int.Parse on the inner key and casts the result to
            // Area.
            for (int i = 0; i < miniGames.Length; i++) {
                MiniGame miniGame = (MiniGame) Enum.Parse (typeof(MiniGame), miniGames [i]);

                Dictionary<string, int> miniGameFinishedTimesByAreaDictionary = new Dictionary<string, int> ();
                // Every Area value must be a key in the live inner map, or the read throws.
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGameFinishedTimesByAreaDictionary.Add (myArea.ToString (),
                        this.FinishedTimesByMiniGame [miniGame] [(Area)myArea]);
                }
                FinishedTimesByMiniGame.Add (miniGames [i], miniGameFinishedTimesByAreaDictionary);

                Dictionary<string, int> miniGameQuittingTimesByAreaDictionary = new Dictionary<string, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGameQuittingTimesByAreaDictionary.Add (myArea.ToString (),
                        this.QuittingTimesByMiniGame [miniGame] [(Area)myArea]);
                }
                QuittingTimesByMiniGame.Add (miniGames [i], miniGameQuittingTimesByAreaDictionary);

                Dictionary<string, int> miniGamePlayedTimesByAreaDictionary = new Dictionary<string, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGamePlayedTimesByAreaDictionary.Add (myArea.ToString (),
                        this.PlayedTimesByMiniGame [miniGame] [(Area)myArea]);
                }
                PlayedTimesByMiniGame.Add (miniGames [i], miniGamePlayedTimesByAreaDictionary);

                Dictionary<string, int> miniGameWonTimesByAreaDictionary = new Dictionary<string, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGameWonTimesByAreaDictionary.Add (myArea.ToString (),
                        this.WonTimesByMiniGame [miniGame] [(Area)myArea]);
                }
                WonTimesByMiniGame.Add (miniGames [i], miniGameWonTimesByAreaDictionary);

                Dictionary<string, int> miniGameDifficultyByAreaDictionary = new Dictionary<string, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGameDifficultyByAreaDictionary.Add (myArea.ToString (),
                        this.DifficultyByMiniGame [miniGame] [(Area)myArea]);
                }
                DifficultyByMiniGame.Add (miniGames [i], miniGameDifficultyByAreaDictionary);

                Dictionary<string, int> miniGameFlagByAreaDictionary = new Dictionary<string, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    miniGameFlagByAreaDictionary.Add (myArea.ToString (),
                        this.NewDifficultyLevelMsg [miniGame] [(Area)myArea]);
                }
                NewDifficultyLevelMsg.Add (miniGames [i], miniGameFlagByAreaDictionary);

            }


            infoJson.Add (FinishedTimesByMiniGameKey, FinishedTimesByMiniGame);
            infoJson.Add (QuittingTimesByMiniGameKey, QuittingTimesByMiniGame);
            infoJson.Add (PlayedTimesByMiniGameKey, PlayedTimesByMiniGame);
            infoJson.Add (WonTimesByMiniGameKey, WonTimesByMiniGame);
            infoJson.Add (DifficultyByMiniGameKey, DifficultyByMiniGame);
            infoJson.Add (NewDifficultyLevelMsgKey, NewDifficultyLevelMsg);
            infoJson.Add (AnimalsViewedKey, AnimalsViewed);
            infoJson.Add (FairTutorIconKey, IsFairTutorIcon);
            // The jungle flags go out as an int array. ParseFrom expects a list back and converts
            // each item with int.Parse.
            infoJson.Add (JungleAreaCompleteKey, jungleAreaAnimalsComplete);

            infoJson.Add (FirstChallengeKey, IsFirstChallenge);
            infoJson.Add (IsFirstCollectibleKey, IsFirstCollectible);
            infoJson.Add (IsFirstFairKey, IsFirstFair);
            infoJson.Add (IsFirstMemotestKey, IsFirstMemotest);
            infoJson.Add (IsFirstMusicalKey, IsFirstMusical);
            infoJson.Add (IsFirstTriviaKey, IsFirstTrivia);

            infoJson.Add (IsMainMenuTutorCompletedKey, IsMainMenuTutorCompleted);
            infoJson.Add (IsAdultTutorialCompleteKey, IsAdultTutorialComplete);
            infoJson.Add (AreaTutorialIndexKey, AreaTutorialIndex);
            infoJson.Add (LastMainMenuIndexKey, LastMainMenuIndex);

            return Json.Serialize (infoJson);
        }

		#endregion PublicMethods
        #region PrivateMethods
        /// <summary>
        /// Only the constructors call this. The icon is random within the color's range, and
        /// ResetValues then builds the maps that every counter method indexes.
        /// </summary>
        private void Init (string name, int age, int colorIndex, int isDefault = 0)
		{
            Name = name;
            Age = age;
            ColorIndex = colorIndex;
            AnimalIconIndex = GetAnimalIconIndex (colorIndex);
            IsDefault = isDefault;
            IsSelected = 0;
            ResetValues ();
        }

        /// <summary>
        /// Replaces each statistics map with a new instance instead of clearing it, so a dictionary
        /// taken earlier through a property keeps its old contents. The number maps get a 0 entry
        /// for each Config.NumbersList string, and each nested map gets one inner map per MiniGame
        /// covering every Area.
        /// </summary>
        private void ResetValues ()
		{
            TimesAppLaunched = 0;
            MinutesPlayed = 0;
            SuccessMoves = 0;
            FailMoves = 0;
            CurrentProgress = 0;
            // Local time in ticks, marking the start of this statistics period.
            TicksStart = DateTime.Now.Ticks;

            PlayedTimesByNumber = new Dictionary<string, int> ();
            FinishedTracingsByNumber = new Dictionary<string, int> ();
            for (int i = 0; i < Config.NumbersList.Length; i++) {
                PlayedTimesByNumber.Add (Config.NumbersList [i], 0);
                FinishedTracingsByNumber.Add (Config.NumbersList [i], 0);
            }

            FinishedTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            QuittingTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            PlayedTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            WonTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            DifficultyByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            NewDifficultyLevelMsg = new Dictionary<MiniGame, Dictionary<Area, int>> ();

            // Enum.GetNames followed by Enum.Parse yields each MiniGame value once for each name.
            string[] miniGames = Enum.GetNames (typeof(MiniGame));
            for (int i = 0; i < miniGames.Length; i++) {

                MiniGame miniGame = (MiniGame) Enum.Parse (typeof(MiniGame), miniGames [i]);

                Dictionary<Area, int> FinishedTimesByMiniGames = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    FinishedTimesByMiniGames.Add ((Area)myArea, 0);
                }
                FinishedTimesByMiniGame.Add (miniGame, FinishedTimesByMiniGames);

                Dictionary<Area, int> QuittingTimesByMiniGames = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    QuittingTimesByMiniGames.Add ((Area)myArea, 0);
                }
                QuittingTimesByMiniGame.Add (miniGame, QuittingTimesByMiniGames);

                Dictionary<Area, int> PlayedTimesByMiniGames = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    PlayedTimesByMiniGames.Add ((Area)myArea, 0);
                }
                PlayedTimesByMiniGame.Add (miniGame, PlayedTimesByMiniGames);

                Dictionary<Area, int> WonTimesByMiniGames = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    WonTimesByMiniGames.Add ((Area)myArea, 0);
                }
                WonTimesByMiniGame.Add (miniGame, WonTimesByMiniGames);

                Dictionary<Area, int> DifficultyByMiniGames = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    DifficultyByMiniGames.Add ((Area)myArea, 1);//Difficulty level of each mini game in each area is 1 . 
                }
                DifficultyByMiniGame.Add (miniGame, DifficultyByMiniGames);


                Dictionary<Area, int> NewDifficultyLevelMsgs = new Dictionary<Area, int> ();
                foreach (int myArea in Enum.GetValues(typeof(Area))) {
                    NewDifficultyLevelMsgs.Add ((Area)myArea, 0);
                }
                this.NewDifficultyLevelMsg.Add (miniGame, NewDifficultyLevelMsgs);
            }

            AnimalsViewed = new Dictionary<string, int> ();
            InitChallengesList ();
        }

        #endregion PrivateMethods
        #region PrivateMethods

        /// <summary>
        /// Reads a string written by Serialize. Keys read through the indexer without ContainsKey
        /// are required and throw when absent. The optional keys leave their property at 0 or
        /// false, because this runs on a new object. Values are read as text and parsed, so any
        /// value whose text is a valid number is accepted.
        /// </summary>
        private void ParseFrom (string data)
		{
            TextReader sr = new StringReader (data);
            Dictionary<string, object> infoJson = Json.Deserialize (sr) as Dictionary<string, object>;
            Name = infoJson [NameKey].ToString ();
            Age = int.Parse (infoJson [AgeKey].ToString ());
            ColorIndex = int.Parse (infoJson [ColorIndexKey].ToString ());
            AnimalIconIndex = int.Parse (infoJson [AnimalIconIndexKey].ToString ());

            if (infoJson.ContainsKey (IsSelectedKey)) {
                IsSelected = int.Parse (infoJson [IsSelectedKey].ToString ());
            }

            if (infoJson.ContainsKey (IsDefaultKey)) {
                IsDefault = int.Parse (infoJson [IsDefaultKey].ToString ());
            }
            if (infoJson.ContainsKey (BirthdayMiniGamePlayedKey)) {
                BirthdayMiniGamePlayed = int.Parse (infoJson [BirthdayMiniGamePlayedKey].ToString ());
            }

            TimesAppLaunched = int.Parse (infoJson [TimesAppLaunchedKey].ToString ());
            MinutesPlayed = int.Parse (infoJson [MinutesPlayedKey].ToString ());
            SuccessMoves = int.Parse (infoJson [SuccessMovesKey].ToString ());
            FailMoves = int.Parse (infoJson [FailMovesKey].ToString ());
            CurrentProgress = int.Parse (infoJson [CurrentProgressKey].ToString ());
            TicksStart = long.Parse (infoJson [TicksStartKey].ToString ());
            Dictionary<string, object> playedTimesByNumber = infoJson [PlayedTimesByNumberKey] as Dictionary<string, object>;
            // Tracing counts are optional: without the key, every number gets 0. Played counts
            // must exist for every Config.NumbersList string.
            Dictionary<string, object> finishedTracingsByNumber = null;
            if (infoJson.ContainsKey (FinishedTracingsByNumberKey)) {
                finishedTracingsByNumber = infoJson [FinishedTracingsByNumberKey] as Dictionary<string, object>;
            }

            PlayedTimesByNumber = new Dictionary<string, int> ();
            FinishedTracingsByNumber = new Dictionary<string, int> ();
            for (int i = 0; i < Config.NumbersList.Length; i++) {
                string key = Config.NumbersList [i];
                int val = int.Parse (playedTimesByNumber [key].ToString ());
                PlayedTimesByNumber.Add (key, val);

                // Reads the same Config.NumbersList key from the saved tracing map, so when that
                // map exists it must hold every listed number.
                int tracing = finishedTracingsByNumber == null ? 0 : int.Parse (finishedTracingsByNumber [key].ToString ());
                FinishedTracingsByNumber.Add (key, tracing);
            }

            //Deserialization of dictionaries
            Dictionary<string, object> FinishedTimesByMiniGameDictionary = infoJson [FinishedTimesByMiniGameKey] as Dictionary<string, object>;
            Dictionary<string, object> QuittingTimesByMiniGameDictionary = infoJson [QuittingTimesByMiniGameKey] as Dictionary<string, object>;
            Dictionary<string, object> PlayedTimesByMiniGameDictionary = infoJson [PlayedTimesByMiniGameKey] as Dictionary<string, object>;
            Dictionary<string, object> WonTimesByMiniGameDictionary = infoJson [WonTimesByMiniGameKey] as Dictionary<string, object>;
            Dictionary<string, object> DifficultyByMiniGameDictionary = infoJson [DifficultyByMiniGameKey] as Dictionary<string, object>;
            Dictionary<string, object> NewDifficultyLevelMsgDictionary = infoJson [NewDifficultyLevelMsgKey] as Dictionary<string, object>;


            // Each nested map is rebuilt from the data: one inner map per MiniGame name, and each
            // name must be in the saved object. Only the areas listed there are added, so an area
            // missing from the data is missing here too, and later increments for it throw.
            this.FinishedTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            this.QuittingTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            this.PlayedTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            this.WonTimesByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            this.DifficultyByMiniGame = new Dictionary<MiniGame, Dictionary<Area, int>> ();
            this.NewDifficultyLevelMsg = new Dictionary<MiniGame, Dictionary<Area, int>> ();

            string[] miniGameKeyArray = Enum.GetNames (typeof(MiniGame));
            for (int i = 0; i < miniGameKeyArray.Length; i++) {

                MiniGame miniGame = (MiniGame) Enum.Parse (typeof(MiniGame), miniGameKeyArray [i]);
                this.FinishedTimesByMiniGame.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> miniGameFinishedTimesByAreaDictionary = FinishedTimesByMiniGameDictionary [miniGameKeyArray [i]]
                    as Dictionary<string, object>;
                foreach (string myArea in miniGameFinishedTimesByAreaDictionary.Keys) {
                    // Inner keys are parsed as integers and cast to Area, matching Serialize's
                    // numeric keys. An area name as a key would make int.Parse throw.
                    this.FinishedTimesByMiniGame [miniGame].Add ((Area)int.Parse (myArea), int.Parse (miniGameFinishedTimesByAreaDictionary [myArea].ToString ()));
                }

                this.QuittingTimesByMiniGame.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> miniGameQuittingTimesByAreaDictionary = QuittingTimesByMiniGameDictionary [miniGameKeyArray [i]] as Dictionary<string, object>;
                foreach (string myArea in miniGameQuittingTimesByAreaDictionary.Keys) {
                    this.QuittingTimesByMiniGame [miniGame].Add ((Area)int.Parse (myArea), int.Parse (miniGameQuittingTimesByAreaDictionary [myArea].ToString ()));
                }

                this.PlayedTimesByMiniGame.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> miniGamePlayedTimesByAreaDictionary = PlayedTimesByMiniGameDictionary [
                    miniGameKeyArray [i]] as Dictionary<string, object>;
                foreach (string myArea in miniGamePlayedTimesByAreaDictionary.Keys) {
                    this.PlayedTimesByMiniGame [miniGame].Add ((Area)int.Parse (myArea),
                        int.Parse (miniGamePlayedTimesByAreaDictionary [myArea].ToString ()));
                }

                this.WonTimesByMiniGame.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> miniGameWonTimesByAreaDictionary = WonTimesByMiniGameDictionary [
                    miniGameKeyArray [i]] as Dictionary<string, object>;
                foreach (string myArea in miniGameWonTimesByAreaDictionary.Keys) {
                    this.WonTimesByMiniGame [miniGame].Add ((Area)int.Parse (myArea),
                        int.Parse (miniGameWonTimesByAreaDictionary [myArea].ToString ()));
                }

                this.DifficultyByMiniGame.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> miniGameDifficultyByAreaDictionary = DifficultyByMiniGameDictionary [
                    miniGameKeyArray [i]] as Dictionary<string, object>;
                foreach (string myArea in miniGameDifficultyByAreaDictionary.Keys) {
                    this.DifficultyByMiniGame [miniGame].Add ((Area)int.Parse (myArea),
                        int.Parse (miniGameDifficultyByAreaDictionary [myArea].ToString ()));
                }

                this.NewDifficultyLevelMsg.Add (miniGame, new Dictionary<Area, int> ());
                Dictionary<string, object> newDifficultyMsgFlagDictionary = NewDifficultyLevelMsgDictionary [
                    miniGameKeyArray [i]] as Dictionary<string, object>;
                foreach (string myArea in newDifficultyMsgFlagDictionary.Keys) {
                    this.NewDifficultyLevelMsg [miniGame].Add ((Area)int.Parse (myArea),
                        int.Parse (newDifficultyMsgFlagDictionary [myArea].ToString ()));
                }
            }

            // On a new object Challenges is still null at this point, so this creates the
            // dictionary that the branches below fill.
            if (Challenges == null) {
                Challenges = new Dictionary<Area, int> ();
            }

            // Saved challenges add only the listed areas. Without the key, InitChallengesList sets
            // every area to 0.
            if (infoJson.ContainsKey (ChallengesKey)) {
                Dictionary<string, object> challenges = infoJson [ChallengesKey] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> kvp in challenges) {
                    Area area = (Area) Enum.Parse (typeof(Area), kvp.Key);
                    int level = int.Parse (kvp.Value.ToString ());
                    Challenges.Add (area, level);
                }
            } else {
                Debug.Log ("3");
                InitChallengesList ();
            }

            // AnimalsViewed is required. Its keys are copied unchanged and its values are parsed
            // as integers.
            Dictionary<string, object> animals = infoJson [AnimalsViewedKey] as Dictionary<string, object>;
            AnimalsViewed = new Dictionary<string, int> ();
            foreach (KeyValuePair<string, object> entry in animals) {

                AnimalsViewed.Add (entry.Key, int.Parse (entry.Value.ToString ()));
            }

            if (infoJson.ContainsKey (FairTutorIconKey)) {
                // bool.Parse ignores case, so the text True or true both read back, while any
                // other text throws.
                IsFairTutorIcon = bool.Parse (infoJson [FairTutorIconKey].ToString ());
            }

            if (infoJson.ContainsKey (JungleAreaCompleteKey) && infoJson [JungleAreaCompleteKey] != null) {
                // The saved list's length replaces the 10-slot default. A missing or null entry
                // keeps the default array, with every slot 0.
                jungleAreaAnimalsComplete = (infoJson [JungleAreaCompleteKey] as List<object>).ConvertAll (item => int.Parse (item.ToString ())).ToArray ();
            }

            if (infoJson.ContainsKey (FirstChallengeKey)) {
                IsFirstChallenge = bool.Parse (infoJson [FirstChallengeKey].ToString ());
            }

            if (infoJson.ContainsKey (IsFirstCollectibleKey)) {
                IsFirstCollectible = bool.Parse (infoJson [IsFirstCollectibleKey].ToString ());
            }

            if (infoJson.ContainsKey (IsFirstFairKey)) {
                IsFirstFair = bool.Parse (infoJson [IsFirstFairKey].ToString ());
            }

            if (infoJson.ContainsKey (IsFirstMemotestKey)) {
                IsFirstMemotest = bool.Parse (infoJson [IsFirstMemotestKey].ToString ());
            }
            if (infoJson.ContainsKey (IsFirstMusicalKey)) {
                IsFirstMusical = bool.Parse (infoJson [IsFirstMusicalKey].ToString ());
            }

            if (infoJson.ContainsKey (IsMainMenuTutorCompletedKey)) {
                IsMainMenuTutorCompleted = bool.Parse (infoJson [IsMainMenuTutorCompletedKey].ToString ());
            }

            if (infoJson.ContainsKey (IsFirstTriviaKey)) {
                IsFirstTrivia = bool.Parse (infoJson [IsFirstTriviaKey].ToString ());
            }

            if (infoJson.ContainsKey (IsAdultTutorialCompleteKey)) {
                IsAdultTutorialComplete = bool.Parse (infoJson [IsAdultTutorialCompleteKey].ToString ());
            }

            // Optional integers: an absent key leaves 0.
            if (infoJson.ContainsKey (AreaTutorialIndexKey)) {
                AreaTutorialIndex = int.Parse (infoJson [AreaTutorialIndexKey].ToString ());
            }

            if (infoJson.ContainsKey (LastMainMenuIndexKey)) {
                LastMainMenuIndex = int.Parse (infoJson [LastMainMenuIndexKey].ToString ());
            }
        }

        /// <summary>
        /// Empties the Challenges dictionary and sets every area to challenge 0.
        /// </summary>
        private void InitChallengesList ()
		{
            // Clear keeps the existing instance when there is one. Either way every Area value
            // ends at 0, so any area is then a valid key for ComlpeteChallengeFor.
            if (Challenges == null) {
                Challenges = new Dictionary<Area, int> ();
            } else {
                Challenges.Clear ();
            }

            foreach (Area area in Enum.GetValues(typeof(Area))) {
                Challenges.Add (area, 0);
            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes its upper bound. Color 0 gives 14 or 15, color
        /// 1 gives 11–13, color 2 gives 8–10, color 3 gives 5–7, color 4 gives 3 or 4, and color 5
        /// gives 0 or 1. Any other color index returns 0, because this method does not wrap the
        /// index as GetColorsFor does.
        /// </summary>
        private int GetAnimalIconIndex (int colorIndex)
		{
            int iconIndex = 0;
            switch (colorIndex) {
            case 0:
                iconIndex = UnityEngine.Random.Range (14, 16);
                break;
            case 1:
                iconIndex = UnityEngine.Random.Range (11, 14);
                break;
            case 2:
                iconIndex = UnityEngine.Random.Range (8, 11);
                break;
            case 3:
                iconIndex = UnityEngine.Random.Range (5, 8);
                break;
            case 4:
                iconIndex = UnityEngine.Random.Range (3, 5);
                break;
            case 5:
                iconIndex = UnityEngine.Random.Range (0, 2);
                break;
            }
            return iconIndex;
        }

		#endregion PrivateMethods

    }
}
