/*
 * Shares screenshots through the native Android share intent. ShareCurrentScreenshot starts two
 * coroutines on the context view at once. One captures the screen after 0.2 s. The other deletes
 * any old capture, waits for the new file in persistentDataPath, and then shares it with localized
 * text. ShareSpecificScreenshot shares an existing file by name without capturing.
 */
using System.Collections;
using System.IO;
using Velterel.Model;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Velterel.Service
{
    public class SocialFeaturesService : ISocialFeaturesService
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        #region ISocialFeaturesService
        /// <summary>
        /// A relative name; the sharing code expects the capture to appear under persistentDataPath
        /// with this same name.
        /// </summary>
        private const string ScreenshotName = "namescreenshot.png";

        public void ShareCurrentScreenshot(string userName)
        {
            // StartCoroutine runs each coroutine up to its first yield, so the old file is deleted
            // at once, while the capture waits 0.2 s. The delay is what keeps the deletion ahead
            // of the new file.
            ContextView.GetComponent<ContextView>().StartCoroutine(TakeScreenshot());
            ContextView.GetComponent<ContextView>().StartCoroutine(ShareScreenshot(userName));
        }

        public void ShareSpecificScreenshot(string userName, string screenshotName, string animalName)
        {
            // The localized format takes the user name as {0} and the store address as {1}.
            var shareText = string.Format(LocalizationModel.GetStringFor("ShareCollectibleScreen"), userName, "http://play.google.com/store/apps/details?id=com.example.app");
            ShareScreenshotByName(screenshotName, "Animal World", shareText);
        }
        #endregion
        #region Utils
        private IEnumerator TakeScreenshot()
        {
            yield return new WaitForSeconds(0.2f);

            Application.CaptureScreenshot(ScreenshotName);
        }

        private IEnumerator ShareScreenshot(string userName)
        {
            if (File.Exists(Application.persistentDataPath + "/namescreenshot.png"))
            {
                File.Delete(Application.persistentDataPath + "/namescreenshot.png");
            }

            // Checks every 0.2 s and gives up once repeatCount passes 10, which is after eleven
            // waits, about 2.2 s.
            int repeatCount = 0;
            while (true)
            {
                if (!File.Exists(Application.persistentDataPath + "/namescreenshot.png"))
                {
                    yield return new WaitForSeconds(0.2f);
                    repeatCount++;
                    if (repeatCount > 10)
                    {
                        ProfilerUtils.Log("no file created!!!", default(ProfilerUtils.LoggingServices), ProfilerUtils.ProfilingGroupes.SocialFeatures);
                        yield break;
                    }
                }
                else
                {
                    break;
                }
            }

            // The localized strings are looked up using their English text as the key.
            var shareSubject = LocalizationModel.GetStringFor("Check this awesome piece of work done by") + " " + userName;
            var shareText = string.Format(LocalizationModel.GetStringFor("WOW! {0} has done this awesome artwork using ABC Toyland from Velterel. You can get it now for free: "), userName) + "http://play.google.com/store/apps/details?id=com.example.app";
           
            ShareScreenshotByName(ScreenshotName, shareSubject, shareText);
        }

        private void ShareScreenshotByName(string screenshotName, string subject, string text)
        {
            // The file is passed as a full path built from persistentDataPath and the given name.
            Prime31.EtceteraAndroid.shareWithNativeShareIntent(text, subject, text, Application.persistentDataPath + "/" + screenshotName);
        }
        #endregion
    }
}
