// Stand-in for UnityEngine (Unity's engine API): Application, Screen, SystemInfo and Handheld; the device parts are fixed values (the host sets only persistentDataPath), nothing is opened or shown. Written for this project from its callers.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22,
        Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "Velterel", "PersistentData");

        // The setter is stand-in-only: the host names the folder that PlayerPrefs and the game write to.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(s_PersistentDataPath); return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; PlayerPrefs.Reset(); }
        }

        // The device's language.
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

        // Stand-in-only: true once the game called Quit.
        public static bool IsQuitRequested { get; internal set; }

        public static void Quit()
        {
            IsQuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename + " (no renderer: nothing written)"); }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public static class Screen
    {
        // The device's screen.
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
        public static float dpi { get; } = 326f;
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum FullScreenMovieControlMode { Hidden }

    public enum FullScreenMovieScalingMode { AspectFill }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (no video player here)");
            return false;
        }
    }
}
