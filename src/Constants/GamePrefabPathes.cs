using Velterel.Model;

namespace Velterel.Constants
{
    public static class GamePrefabPathes
    {
        public static string GameDirectory = "Prefabs/Game/";

        public static string Tutorial = GameDirectory + "Tutorial/Tutorial";
        public static string AreaManager = GameDirectory + "Areas/AreaManager";
        public static string Collectibles = GameDirectory + "Collectibles/Collectibles";
        public static string LockedOverlay = GameDirectory + "Areas/LockedOverlay";
        public static string SparksParticleSystem = GameDirectory + "Common/SparksParticleSystem";

        public static string MainMenuManager = GameDirectory + "MainMenu/MainMenuManager";
        public static string MainMenuContent = GameDirectory + "MainMenu/MainMenuContent";
        public static string MainMenuAnimations = GameDirectory + "MainMenu/MainMenuAnimations";

        public static class MainMenuAreas
        {
            public static string Directory = GameDirectory + "MainMenu/";

            public static string GetAreaFor(Area area)
            {
                return Directory + "Areas/" + area;
            }

            public static string GetAnimationsFor(Area area)
            {
                return Directory + "Animations/" + area;
            }

            public static string GetConnector(int transitionIndex)
            {
                return Directory + "Connectors/" + (AreaTransition)transitionIndex;
            }
        }

        public static class Areas
        {
            public static string Directory = GameDirectory + "Areas/";

            public static string GetFor(Area area)
            {
                return Directory + area + "Area";
            }
        }

        public static class FairMenus
        {
            public static string Directory = GameDirectory + "Fair/";

            public static string GetFor(Area area)
            {
                return Directory + area + "Fair";
            }
        }

        public static class CollectiblesScreen
        {
            public static string Item = GameDirectory + "Collectibles/CollectionAnimal";
            public static string Preview = GameDirectory + "Collectibles/CollectiblesPreview";
        }

        public static class Common
        {
            public static string BonusPanel = GameDirectory + "Common/BonusPanel";
        }

        public static class MiniGames
        {
            public static string Directory = GameDirectory + "MiniGames/";

            public static string Outro = Directory + "Common/Outro";
            public static string RoundPopup = Directory + "Common/RoundPopup";
            public static string WellDonePopup = Directory + "Common/WellDonePopup";

            // Relative to Directory.
            public static string MemoTestItem = "Memotest/MemoTestItem";
            public static string MemotestBackgrounds = Directory + "Memotest/Backgrounds/";
            public static string MusicalScenes = Directory + "Musical/";

            public static string ChallengeBase = Directory + "Challenges/ChallengeBase";
            public static string ChallengeIntro = Directory + "Challenges/ChallengeIntro";
            public static string ChallengeCollectible = Directory + "Challenges/ChallengeCollectible";
            public static string ChallengesBcg = Directory + "Challenges/Backgrounds";
            public static string TriviaChallenge = Directory + "Challenges/TriviaChallenge";

            public static string GetFor(MiniGame miniGame)
            {
                return Directory + miniGame + "/" + miniGame;
            }

            public static class MatchIt
            {
                public static string Piece = Directory + "MatchIt/Piece";
                public static string FlashParticles = Directory + "MatchIt/FlashParticles";

                public static string GetHolePrafabFor(int frameIndex)
                {
                    return Directory + "MatchIt/Holes/Hole_" + frameIndex;
                }

                public static string GetPiecesContainerFor(int rowsCount)
                {
                    return Directory + "MatchIt/PiecesContainer_" + rowsCount;
                }
            }

            public static class Trivia
            {
                public static string Backgrounds = Directory + "Trivia/Backgrounds/";
            }

            public static class Puzzle
            {
                public static string GameView = Directory + "Challenges/Puzzle/PuzzleGame";
                public static string Item = Directory + "Challenges/Puzzle/PuzzleItem";
            }

            public static class Offline
            {
                public static string Subviews = Directory + "Offline/";
                public static string Snow = Directory + "Offline/Snow";
            }
        }
    }
}
