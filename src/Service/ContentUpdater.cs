using System;
using Velterel.Model;
using UnityEngine;

namespace Velterel.Service
{
    // Refreshes, once a day, the content config that LocalNotificationsModel loads (notification days,
    // offers, links, voice-over pack sizes). The content server is an outside service that is not here:
    // FetchContentConfig is its stand-in and brings nothing new, so the stored config stays as it is.
    public class ContentUpdater : IContentUpdater
    {
        private const string LastUpdateDayKey = "content_last_update_day";

        public void UpdateContentIfRequired()
        {
            int today = DateTime.Now.DayOfYear;
            if (PlayerPrefs.GetInt(LastUpdateDayKey, -1) == today)
            {
                ProfilerUtils.Log("ContentUpdater. Content is up to date", 0, ProfilerUtils.ProfilingGroupes.ContentUpdater);
                return;
            }

            string contentConfig = FetchContentConfig();
            if (string.IsNullOrEmpty(contentConfig))
            {
                ProfilerUtils.Log("ContentUpdater. No new content", 0, ProfilerUtils.ProfilingGroupes.ContentUpdater);
                return;
            }

            PlayerPrefs.SetString(LocalNotificationsModel.NotificationsDatesConfigKey, contentConfig);
            PlayerPrefs.SetInt(LastUpdateDayKey, today);
            PlayerPrefs.Save();
        }

        private string FetchContentConfig()
        {
            ProfilerUtils.Log("ContentUpdater. No content server here", 0, ProfilerUtils.ProfilingGroupes.ContentUpdater);
            return null;
        }
    }
}
