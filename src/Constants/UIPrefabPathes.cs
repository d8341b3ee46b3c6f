/*
 * Central table of UI prefab path strings, built by concatenating directory prefixes with prefab
 * names. Nested static classes group the paths by screen family. The GetFor helpers turn a domain
 * value into a path. Some of them map every input to one shared base prefab, so callers get the
 * same path regardless of the argument. Paths carry no extension, and the top-level fields depend
 * on UIDirectory being initialized first.
 */
using UnityEngine;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Constants
{
    public static class UIPrefabPathes
    {
        public static string UIDirectory = "Prefabs/UI/";

        public static string PremenuDirectory = UIDirectory + "Premenu/";
            public static string GameCoverScreen = UIPrefabPathes.PremenuDirectory + "GameCoverScreen";
            public static string ConfirmLanguageScreen = UIPrefabPathes.PremenuDirectory + "ConfirmLanguageScreen";
            public static string ChooseUserScreen = UIPrefabPathes.PremenuDirectory + "ChooseUserScreen";
            public static string DownloadIcon = UIPrefabPathes.PremenuDirectory + "DownloadIcon";
            public static string AudioLoadingProgress = UIPrefabPathes.PremenuDirectory + "AudioLoadingProgress";
        public static string Tutorial = UIDirectory + "Tutorial/TutorialUI";

        public static string MainMenuUI = UIDirectory + "MainMenu/MainMenuUI";
        public static string CollectiblesUI = UIDirectory + "Collectibles/CollectiblesUI";

        public static string OptionsUI = UIDirectory + "Options/OptionsUI";
        public static string OptionsSubview = UIDirectory + "Options/";
        public static string OptionsAnimalCountItem = UIDirectory + "Options/StatsAnimalItem";
        public static string StatsLetterItem = UIDirectory + "Options/StatsLetterItem";

        public static string AnimalHand = UIDirectory + "AreaMenu/AnimalHand";
        public static string Shop = UIDirectory + "Shop";

        public static string LockedOverlay = UIDirectory + "AreaMenu/LockedOverlayUI";

        public static string HandTutorialUI = UIDirectory + "AreaMenu/HandPrefab";

        public static class MiniGames
        {
            /// <summary>
            /// This is written as a literal rather than derived from UIDirectory, so changing
            /// UIDirectory does not move the mini-game prefabs.
            /// </summary>
            public static string Directory = "Prefabs/UI/MiniGames/";

            private static string Challenge = "Challenges/";

            public static string BaseChallengeUI = Directory + Challenge + "ChallengeUI";
            public static string TriviaChallenge = Directory + Challenge + "TriviaChallenge";
            public static string ChallengeCollectible = Directory + Challenge + "ChallengeCollectibleUI";

            /// <summary>
            /// Returns the same base prefab path for every mini-game value. For example, any input
            /// yields "Prefabs/UI/MiniGames/Base/BaseMiniGameUI".
            /// </summary>
            public static string GetFor(MiniGame miniGame)
            {
                return Directory + "Base/BaseMiniGameUI";
            }
        }

        public static class Areas
        {
            public static string Directory = "Prefabs/UI/AreaMenu/";

            /// <summary>
            /// Every area, including the default Jungle, resolves to the single AreaMenuUI prefab
            /// in the AreaMenu directory.
            /// </summary>
            public static string GetFor(Area area = Area.Jungle)
            {
                return Directory + "AreaMenuUI";
            }
        }

        public static class FairMenus
        {
            public static string Directory = "Prefabs/UI/Fair/";

            public static string GetFor(Area area)
            {
                return Directory + "BaseFairUI";
            }
        }

        public static class Common
        {
            public static string CommonDirectory = UIDirectory + "Common/";
            public static string LoadingBackground = CommonDirectory + "LoadingBackground";
            public static string BetweenScreen = CommonDirectory + "BetweenScreen"; 
            public static string ParentalGate = CommonDirectory + "ParentalGate";
            public static string Tutorial = CommonDirectory + "Tutorial";
            public static string UIParticles = CommonDirectory + "UIParticles";
        }

        public static class Premenu
        {
            public static string PremenuDirectory = UIDirectory + "Premenu/";
            public static string UserItem = PremenuDirectory + "UserItem";
            public static string AddUser = PremenuDirectory + "AddUser";
        }

        public static class Popups
        {
            //geneneric directory
            public static string PopupsDirectory = UIDirectory + "Popups/";

            //specific prefabs directories
            public static string StoreSingleThemeItem = PopupsDirectory + "StoreSingleThemeItem";


            /// <summary>
            /// The popup prefab name is the enum member's name. For example, PopupType.RateUs
            /// resolves to "Prefabs/UI/Popups/RateUs", so renaming an enum member requires renaming
            /// the prefab to match.
            /// </summary>
            public static string GetFor(PopupType type)
            {
                return PopupsDirectory + type.ToString();
            }
        }
    }
}
