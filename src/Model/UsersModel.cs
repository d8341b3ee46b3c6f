using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velterel.Model
{
    public class UsersModel : IUsersModel
    {
        private const string UsersCountKey = "UsersModel_UsersCount";
        private const string UserKey = "UsersModel_User_";

        // User has six colour sets.
        private const int ColorsCount = 6;

        // Trivia, the mini-game with the most levels, has eight.
        private const int MaxDifficulty = 8;

        private static readonly MiniGame[] LevelledMiniGames = { MiniGame.MatchIt, MiniGame.Memotest, MiniGame.Trivia };

        private static List<User> _users = new List<User>();
        private static User _currentUser;

        // Played once per session.
        public static bool WasFairTutorialHeard;
        public static bool WasMenuTutorialHeard;

        #region IUsersModel

        void IUsersModel.Load()
        {
            _users = new List<User>();
            _currentUser = null;

            int count = PlayerPrefs.GetInt(UsersCountKey, 0);
            for (int i = 0; i < count; i++)
            {
                User user = new User(PlayerPrefs.GetString(UserKey + i, string.Empty));
                _users.Add(user);

                if (user.IsSelected > 0)
                {
                    _currentUser = user;
                }
            }
        }

        void IUsersModel.Save()
        {
            PlayerPrefs.SetInt(UsersCountKey, _users.Count);
            for (int i = 0; i < _users.Count; i++)
            {
                PlayerPrefs.SetString(UserKey + i, _users[i].Serialize());
            }
            PlayerPrefs.Save();
        }

        List<User> IUsersModel.GetUsers()
        {
            return _users;
        }

        int IUsersModel.GetUsersCount()
        {
            return _users.Count;
        }

        User IUsersModel.GetCurrentUser()
        {
            return _currentUser;
        }

        void IUsersModel.SetCurrentUser(User user)
        {
            SelectUser(user);
        }

        /// <summary>
        /// Once a kid is added, the default player's progress passes to the first kid and the default player goes.
        /// </summary>
        void IUsersModel.CopyStatsFromDefaultIfMustAndRemoveDefault()
        {
            User defaultUser = _users.Find(user => user.IsDefault > 0);
            User kid = _users.Find(user => user.IsDefault == 0);
            if (defaultUser == null || kid == null)
            {
                return;
            }

            kid.CopyStatsFrom(defaultUser);
            _users.Remove(defaultUser);

            if (_currentUser == defaultUser)
            {
                SelectUser(kid);
            }
        }

        #endregion

        #region Current user

        public static string GetUserName()
        {
            return _currentUser != null ? _currentUser.Name : string.Empty;
        }

        public static bool IsDefaultUserNow()
        {
            return _currentUser.IsDefault > 0;
        }

        public static long GetUserTicksStart()
        {
            return _currentUser.TicksStart;
        }

        public static int GetUserTimesAppLaunched()
        {
            return _currentUser.TimesAppLaunched;
        }

        public static int GetUserMinutesPlayed()
        {
            return _currentUser.MinutesPlayed;
        }

        public static Dictionary<string, int> GetUserAnimalsViewed()
        {
            return _currentUser.AnimalsViewed;
        }

        public static int GetUserTotalPlayedTimes()
        {
            return SumOf(_currentUser.FinishedTimesByMiniGame) + SumOf(_currentUser.QuittingTimesByMiniGame);
        }

        /// <summary>
        /// Share of the played mini-games that were won, 0..1.
        /// </summary>
        public static float GetUserAccuracy()
        {
            int played = SumOf(_currentUser.PlayedTimesByMiniGame);
            return played > 0 ? Mathf.Clamp01((float)SumOf(_currentUser.WonTimesByMiniGame) / played) : 0f;
        }

        /// <summary>
        /// Launches per day since the user was created, 0..1.
        /// </summary>
        public static float GetUserConstancy()
        {
            double days = (DateTime.Now - new DateTime(_currentUser.TicksStart)).TotalDays;
            return Mathf.Clamp01((float)(_currentUser.TimesAppLaunched / Math.Max(1.0, Math.Ceiling(days))));
        }

        /// <summary>
        /// Average level reached in the levelled mini-games, 0 (first level) .. 1 (last level).
        /// </summary>
        public static float GetUserAverageDifficulty()
        {
            int sum = 0;
            int count = 0;
            foreach (MiniGame miniGame in LevelledMiniGames)
            {
                foreach (int difficulty in _currentUser.DifficultyByMiniGame[miniGame].Values)
                {
                    sum += difficulty;
                    count++;
                }
            }
            return Mathf.Clamp01(((float)sum / count - 1f) / (MaxDifficulty - 1));
        }

        public static int GetFreeColorIndex()
        {
            for (int i = 0; i < ColorsCount; i++)
            {
                if (!_users.Exists(user => user.ColorIndex == i))
                {
                    return i;
                }
            }
            return _users.Count % ColorsCount;
        }

        public static int GetLastMainMenuIndex()
        {
            return _currentUser.LastMainMenuIndex;
        }

        public static void SetLastMainMenuIndex(int index)
        {
            _currentUser.LastMainMenuIndex = index;
        }

        public static bool IsAdultTutorialComplete()
        {
            return _currentUser.IsAdultTutorialComplete;
        }

        public static void SetAdultTutorialComplete()
        {
            _currentUser.AdultTutorialComplete();
        }

        public static bool IsMainMenuTutorialComplete()
        {
            return _currentUser.IsMainMenuTutorCompleted;
        }

        public static void SetMainMenuTutorialComplete()
        {
            _currentUser.MainMenuTutorCompleted();
        }

        public static void SetFairGuidedTutorialStepPassed(int step)
        {
            _currentUser.SetFairGuidedTutorial(step);
        }

        public static void EnableTutorFairIcon()
        {
            _currentUser.EnableFairTutorialIcon();
        }

        public static void DisableTutorFairIcon()
        {
            _currentUser.DisableFairTutorialIcon();
        }

        public static int CompleteJungleAreaCount()
        {
            return _currentUser.CompleteJungleAreaAnimalCount();
        }

        public static void SetCompleteJungleAnimal(int index)
        {
            _currentUser.CompleteJungleAreaAnimal(index);
        }

        public static void FirstFairComplete()
        {
            _currentUser.FirstFairEnter();
        }

        public static bool GetIsFirstMemotest()
        {
            return _currentUser.IsFirstMemotest;
        }

        public static void FirstMemotestComplete()
        {
            _currentUser.FirstMemotestEnter();
        }

        public static bool GetIsFirstMusical()
        {
            return _currentUser.IsFirstMusical;
        }

        public static void FirstMusicalComplete()
        {
            _currentUser.FirstMusicalEnter();
        }

        public static bool GetIsFirstChallenge()
        {
            return _currentUser.IsFirstChallenge;
        }

        public static void FirstChallengeComplete()
        {
            _currentUser.FirstChallengeComplete();
        }

        public static bool IsFirstCollectible()
        {
            return _currentUser.IsFirstCollectible;
        }

        public static void UserGotFirstCollectible()
        {
            _currentUser.UserGotFirstCollectible();
        }

        #endregion

        private static void SelectUser(User user)
        {
            if (_currentUser != null)
            {
                _currentUser.MarkAsUnselected();
            }
            _currentUser = user;
            _currentUser.MarkAsSelected();
        }

        private static int SumOf(Dictionary<MiniGame, Dictionary<Area, int>> timesByMiniGame)
        {
            int sum = 0;
            foreach (Dictionary<Area, int> timesByArea in timesByMiniGame.Values)
            {
                foreach (int times in timesByArea.Values)
                {
                    sum += times;
                }
            }
            return sum;
        }
    }
}
