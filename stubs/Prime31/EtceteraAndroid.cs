// Stand-in for Prime31 Etcetera (the Android plugin that opens the device's native share sheet): written for this project from its callers.
// No device is here, so the share is written to the log.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage)
        {
            Debug.Log("EtceteraAndroid.shareWithNativeShareIntent: " + subject + " | " + text + " | " + pathToImage);
        }
    }
}
