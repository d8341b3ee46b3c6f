namespace Velterel.Constants
{
    public static class CommonPathes
    {
        public static string Localization = "Localization/localization";
        public static string SplashVideo = "SplashVideo.mp4";
        public static string ExtraSkeletonFileName = "skeleton_extra";
    }
}
