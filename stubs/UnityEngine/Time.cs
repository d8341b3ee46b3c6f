// Stand-in for UnityEngine (Unity's engine API): Time, advanced by Engine.Frame, and Random over System.Random; written for this project from its callers.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        public static float value { get { return (float)s_Random.NextDouble(); } }
    }
}
