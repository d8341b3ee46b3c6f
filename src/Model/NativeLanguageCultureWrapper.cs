/*
 * Reads the device locale name from an Android Java class, first calling its static
 * SetCurrentLocale and then reading the static currentLocaleName, with "en_US" as the starting
 * value.
 */
using UnityEngine;

namespace Velterel.Model
{
    public static class NativeLanguageCultureWrapper
	{

        public static string GetCurrentLanguageCulture()
        {
            string result = "en_US";

            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.cylavik.velterelpushdev.LocalNotify");
            
            if (androidJavaClass != null)
            {
                androidJavaClass.CallStatic("SetCurrentLocale");
                result = androidJavaClass.GetStatic<string>("currentLocaleName");
            }

            return result;
        }
	}
}
