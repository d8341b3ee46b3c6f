namespace Velterel.Constants
{
    public static class MeshPathes
    {
        public static string MeshesDirectory = "Meshes/";

        public static class Common
        {
            public static string Hand = MeshesDirectory + "Common/Hand";
        }

        public static class BonusPanel
        {
            public static string Shine = MeshesDirectory + "BonusPanel/Shine";
        }

        public static class Animals
        {
            // + area + "/" + animal
            public static string MiniIcons = MeshesDirectory + "Animals/MiniIcons/";
        }

        public static class Games
        {
            // + background name
            public static string MemoTest = MeshesDirectory + "Games/MemoTest/";
        }

        public static class MiniGames
        {
            // + area and animal, e.g. "JungleBear"
            public static string Puzzle = MeshesDirectory + "MiniGames/Puzzle/";
        }
    }
}
