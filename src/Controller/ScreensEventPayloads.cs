/*
 * Groups the immutable data objects that screen events carry between commands and views. Each
 * nested class takes all its values in its constructor and exposes them through properties with
 * private setters, so no property can be reassigned after dispatch. Reference-typed values such as
 * lists, transforms, armatures and views are stored as the very instances the caller passed, not
 * copies. Commands in this document either build these payloads, as ShowOptionsCommand does for
 * OpenOptions, or cast incoming event data to them, as ShowAreaCommand and ShowMiniGameCommand do.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Model;
using System.Collections.Generic;
using Velterel.View;
using UnityEngine;

namespace Velterel.Controller
{
    public class ScreensEventPayloads
    {
        /// <summary>
        /// Request to open a mini-game at an area. Difficulty defaults to 0 when omitted.
        /// ShowMiniGameCommand does not forward the incoming Difficulty: it dispatches a fresh
        /// instance whose difficulty is computed from the current user.
        /// </summary>
        public class OpenMiniGame
        {
            public OpenMiniGame(MiniGame miniGame, Area location, float difficulty = 0)
            {
                MiniGame = miniGame;
                Location = location;
                Difficulty = difficulty;
            }
            public MiniGame MiniGame { get; private set; }
            public Model.Area Location { get; private set; }
            public float Difficulty { get; private set; }
        }

        public class OpenArea
        {
            /// <summary>
            /// When omitted, the optional arguments mean no fade, a null StaticObjects list, a
            /// LastActiveAnimal of -1 and not returning from the fair, so code that reads
            /// StaticObjects must allow null. ShowAreaCommand forwards an instance of this class
            /// unchanged under MustOpenArea.
            /// </summary>
            public OpenArea(Model.Area area, Transform mainMenuLocation, Armature mainMenuAnimal, bool fadeOutView = false, List<Transform> staticObjects = null, int lastActiveAnimal = -1, bool isReturningFromFair = false)
            {
                AreaID = area;
                MainMenuLocation = mainMenuLocation;
                MainMenuAnimal = mainMenuAnimal;
                FadeOutView = fadeOutView;
                StaticObjects = staticObjects;
                LastActiveAnimal = lastActiveAnimal;
                IsReturningFromFair = isReturningFromFair;
            }

            public Model.Area AreaID { get; private set; }
            public Transform MainMenuLocation { get; private set; }
            public Armature MainMenuAnimal { get; private set; }
            public bool FadeOutView { get; private set; }
            public List<Transform> StaticObjects { get; private set; }
            public int LastActiveAnimal { get; private set; }
            public bool IsReturningFromFair { get; private set; }
        }

        public class OpenAreaNew
        {
            /// <summary>
            /// Unlike OpenArea, every value here is required and none has a default.
            /// </summary>
            public OpenAreaNew(Model.Area area, bool fromMainMenu, int lastActiveAnimal, bool isInFair)
            {
                AreaID = area;
                FromMainMenu = fromMainMenu;
                LastActiveAnimal = lastActiveAnimal;
                IsInFair = isInFair;
            }

            public Model.Area AreaID { get; private set; }
            public bool FromMainMenu { get; private set; }
            public int LastActiveAnimal { get; private set; }
            public bool IsInFair { get; private set; }
        }

        public class ChangeArea
        {
            public ChangeArea(Model.Area area)
            {
                AreaID = area;
            }

            public Model.Area AreaID { get; private set; }
        }

        public class OpenFairMenu
        {
            /// <summary>
            /// LastActiveAnimal defaults to 0 here and in OpenCollectiblesScreen, while OpenArea
            /// uses -1 when it is omitted.
            /// </summary>
            public OpenFairMenu(Model.Area area, int lastActiveAnimal=0)
            {
                AreaID = area;
                LastActiveAnimal = lastActiveAnimal;
            }

            public Model.Area AreaID { get; private set; }
            public int LastActiveAnimal { get; private set; }
        }

        public class OpenCollectiblesScreen
        {
            public OpenCollectiblesScreen(Model.Area area, bool fromMainMenu, int lastActiveAnimal = 0)
            {
                AreaID = area;
                FromMainMenu = fromMainMenu;
                LastActiveAnimal = lastActiveAnimal;
            }

            public Model.Area AreaID { get; private set; }
            public bool FromMainMenu { get; private set; }
            public int LastActiveAnimal { get; private set; }
        }

        public class OpenConfirmLanguage
        {
            /// <summary>
            /// ShowChooseLanguageFromOptionsCommand passes true when opening from the options menu,
            /// and ShowPremenuScreensCommand passes false during start-up.
            /// </summary>
            public OpenConfirmLanguage(bool isFromOptions)
            {
                IsFromOptions = isFromOptions;
            }

            public bool IsFromOptions { get; private set; }
        }

        public class OpenChooseUser
        {
            /// <summary>
            /// FirstLaunch defaults to false, which is what the options-menu user editor gets.
            /// ShowPremenuScreensCommand sets it when the app has been entered exactly once. Users
            /// keeps the list instance that was passed in.
            /// </summary>
            public OpenChooseUser(ChooseUserView.Type type, List<User> users, bool firstLaunch = false)
            {
                Type = type;
                Users = users;
                FirstLaunch = firstLaunch;
            }

            public ChooseUserView.Type Type { get; private set; }
            public List<User> Users { get; private set; }
            public bool FirstLaunch { get; private set; }
        }

        public class OpenOptions
        {
            public OpenOptions(Model.Options options)
            {
                Options = options;
            }

            public Model.Options Options { get; private set; }
        }

        public class OpenChallengeCollectible
        {
            public OpenChallengeCollectible(Model.Area area, int collectible, bool fromFreeGift = false)
            {
                AreaID = area;
                Collectible = collectible;
                FromFreeGift = fromFreeGift;
            }

            public Model.Area AreaID { get; private set; }
            public int Collectible { get; private set; }
            public bool FromFreeGift { get; private set; }
        }

        public class AreaInfo
        {
            public AreaInfo(Model.Area area)
            {
                AreaID = area;
            }

            public Model.Area AreaID { get; private set; }
        }

        public class PrevAreaData
        {
            /// <summary>
            /// Holds the earlier area's view together with two separate deletion flags, so a
            /// receiver can delete the previous view, the next one, both or neither.
            /// </summary>
            public PrevAreaData(Model.Area area, BaseAreaView prevAreaView, bool deletePrevArea, bool deleteNextArea)
            {
                AreaID = area;
                PrevAreaView = prevAreaView;
                DeletePrevArea = deletePrevArea;
                DeleteNextArea = deleteNextArea;
            }

            public Model.Area AreaID { get; private set; }
            public BaseAreaView PrevAreaView { get; private set; }
            public bool DeletePrevArea { get; private set; }
            public bool DeleteNextArea { get; private set; }
        }

        public class CloseBaseArea
        {
            public CloseBaseArea(bool destroyPrevView, bool destroyNextView)
            {
                DestroyPrevView = destroyPrevView;
                DestroyNextView = destroyNextView;
            }

            public bool DestroyPrevView { get; private set; }
            public bool DestroyNextView { get; private set; }
        }
    }
}
