/*
 * Keeps the state behind local notifications in PlayerPrefs: launch counts, rating and
 * notification flags, offer fire days, the list of scheduled notifications, and a string-keyed
 * config of delays, weekdays, links and other values. Load reads every value and rebuilds both
 * collections, so it must run before any other interface member touches them. Callers then add or
 * remove notifications, ask for fire dates or config strings, and call Save, which writes
 * everything back and flushes. GetNotificationDate also updates the two offer fire days as a side
 * effect, so a later Save persists them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

using Velterel.Constants;

namespace Velterel.Model
{
public class LocalNotificationsModel : ILocalNotificationsModel
{
    public const string CrossAppOffering = "CrossAppOffering";
    public const string UpgradeOffer = "UpgradeOffer";

    public const string CrossAppLinkAndroid = "CrossAppLinkAndroid";
    public const string CrossAppLinkIOS = "CrossAppLinkIOS";

    public const string ShopOfferKey = "ShopOfferKey";

    public const string RateUs = "RateUs";

    public const string FeaturedAppsAndroidKey = "FeaturedAppsAndroidKey";
    public const string FeaturedAppsIOSKey = "FeaturedAppsIOSKey";

    
    public const string FirstRetensionMessage = "FirstRetensionMessage";
    public const string SecondRetensionMessage = "SecondRetensionMessage";
    public const string ThirdRetensionMessage = "ThirdRetensionMessage";

    /// <summary>
    /// Despite the Key suffix, these three hold the message text for each retention notification,
    /// while the config itself is keyed by the constants just above.
    /// </summary>
    public const string FirstRetensionMessageKey = "It's a great day to meet a new animal!";
    public const string SecondRetensionMessageKey = "Hey… let's play with the animals together!";
    public const string ThirdRetensionMessageKey = "Don't forget to keep discovering animals!";

    /// <summary>
    /// FirstOffer and SecondOffer are config keys whose values are weekday numbers (DayOfWeek, 0 =
    /// Sunday), not day delays, which is why GetNotificationDate handles them apart from every
    /// other key.
    /// </summary>
    public const string FirstOffer = "UpgradeOffering";
    public const string SecondOffer = "SuperUpgradeOffering";

    public const string FirstOfferKey = "We have a mega discount for a limited time. Hurry up! ";
    public const string SecondOfferKey = "Last chance: 30% discount today only";


    /// <summary>
    /// PlayerPrefs keys for the persisted values; changing any of them leaves data already stored
    /// under the old key unread.
    /// </summary>
    private const string AppWasRatedKey = "app_was_rated";
    private const string GeneralNotificationsActivity = "are_notifications_active";
    private const string OfferNotificationsStatusKey = "offer_notifications";
    private const string ActiveNotificationsKey = "active_notifications";
    public const string NotificationsDatesConfigKey = "notifications_dates_config";
    private const string AppEnteredTimesKey = "app_entered_times";
    private const string FirstOfferFireDayKey = "first_offer_fire_day";
    private const string SecondOfferFireDayKey = "second_offer_fire_day";
    private const string InstallDateKey = "abc_toyland_install_day";
    private const string LastRateUsShownDayKey = "last_rate_us_shown_day_key";

    /// <summary>
    /// Config values are kept as strings and converted on each read. The dictionary is filled by
    /// LoadNotificationsConfig and is null until Load runs.
    /// </summary>
    private Dictionary<string, string> notificationsConfig;
    /// <summary>
    /// Scheduled notifications in insertion order. Save stores them as a JSON array of their
    /// ToString() values.
    /// </summary>
    private List<LocalNotificationImplementation> activeNotifications;
    /// <summary>
    /// Set by MarkOfferNotificationsAsSent, written by Save and restored by Load.
    /// </summary>
    private bool offerNotificationsWereSent;

    /// <summary>
    /// Holds a day of the year (1–366), not a full date. Load defaults it to today's day when
    /// nothing is stored.
    /// </summary>
    public int InstallDate
    {
        get;
        set;
    }
    public int LastRateUsShownDay
    {
        get;
        set;
    }
    /// <summary>
    /// Save records the install day only on a save where this equals exactly 1.
    /// </summary>
    public int AppEnteredTimes
    {
        get;
        set;
    }
    /// <summary>
    /// Day of the year of each offer's computed fire date, or -1 when none has been computed. Both
    /// are written by GetNotificationDate.
    /// </summary>
    public int FirstOfferFireDay
    {
        get;
        set;
    }
    public int SecondOfferFireDay
    {
        get;
        set;
    }
    public bool AppWasRated
    {
        get;
        set;
    }
    public bool AreNotificationsActive
    {
        get;
        set;
    }
    public bool NeedToSetOfferNotifications
    {
        get
        {
            return AreNotificationsActive && !offerNotificationsWereSent;
        }
    }


    /// <summary>
    /// When a key is absent, the defaults are: not rated, notifications on, offers not sent, zero
    /// launches, both offer days -1, install date today, and last rate-us day 0.
    /// </summary>
    void ILocalNotificationsModel.Load()
    {
        AppWasRated = PlayerPrefs.GetInt(AppWasRatedKey, 0) == 1;
        AreNotificationsActive = PlayerPrefs.GetInt(GeneralNotificationsActivity, 1) == 1;
        offerNotificationsWereSent = PlayerPrefs.GetInt(OfferNotificationsStatusKey, 0) == 1;
        AppEnteredTimes = PlayerPrefs.GetInt(AppEnteredTimesKey, 0);
        FirstOfferFireDay = PlayerPrefs.GetInt(FirstOfferFireDayKey, -1);
        SecondOfferFireDay = PlayerPrefs.GetInt(SecondOfferFireDayKey, -1);
        InstallDate = PlayerPrefs.GetInt(InstallDateKey, DateTime.Now.DayOfYear);
        LastRateUsShownDay = PlayerPrefs.GetInt(LastRateUsShownDayKey, 0);

        // Both collections are rebuilt from scratch here, which discards any in-memory entries
        // added before this call.
        LoadActiveNotificationsData();
        LoadNotificationsConfig();
    }

    /// <summary>
    /// Duplicates are not checked, so adding the same instance twice stores and saves it twice.
    /// </summary>
    void ILocalNotificationsModel.AddActiveNotification(LocalNotificationImplementation notification)
    {
        activeNotifications.Add(notification);
    }
    /// <summary>
    /// Removes only the first entry equal to the argument by ==. A notification that is not in the
    /// list is ignored.
    /// </summary>
    void ILocalNotificationsModel.RemoveNotification(LocalNotificationImplementation notification)
    {
        for (int i = 0; i < activeNotifications.Count; i++)
        {
            if (activeNotifications[i] == notification)
            {
                activeNotifications.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Runs a linear search by Description and returns the first match, or null when none matches.
    /// </summary>
    LocalNotificationImplementation ILocalNotificationsModel.GetActiveNotification(string notificationType)
    {
        LocalNotificationImplementation requiredNotification = null;

        for (int u = 0; u < activeNotifications.Count; u++)
        {

            if (activeNotifications[u].Description == notificationType)
            {
                return activeNotifications[u];
            }
        }

        return requiredNotification;
    }

    /// <summary>
    /// Offer keys get a weekday-based date and also refresh FirstOfferFireDay and
    /// SecondOfferFireDay. Every other key is read as a whole number of days from now, with the
    /// time pinned to 19:00:00 local.
    /// </summary>
    DateTime ILocalNotificationsModel.GetNotificationDate(string notificationKey)
    {
        //Calculate offer dates
        if (notificationKey == FirstOffer || notificationKey == SecondOffer)
        {
            int currentDayNumber = ConvertDayToInt(DateTime.Now.DayOfWeek);


            // If either offer weekday is missing from the config, the current time is returned and
            // the stored fire days are left untouched.
            if (!notificationsConfig.ContainsKey(FirstOffer) || !notificationsConfig.ContainsKey(SecondOffer))
            {
                return DateTime.Now;
            }

            int firstNotificationDayNumber = Convert.ToInt32(notificationsConfig[FirstOffer]);
            int secondNotificationDayNumber = Convert.ToInt32(notificationsConfig[SecondOffer]);

            DateTime[] notificationFireDates = new DateTime[2];

            // Picks which configured weekday goes into slot 0. With the defaults (first 3 =
            // Wednesday, second 6 = Saturday) and today Thursday (4): 4 >= 3 and 4 < 6, so slot 0
            // gets Saturday with 11 and slot 1 gets Wednesday with 19. On Sunday (0) the else
            // branch puts Wednesday first. If first >= second, this condition never holds and the
            // else branch always runs, so both slots are always filled.
            if (currentDayNumber >= firstNotificationDayNumber && currentDayNumber < secondNotificationDayNumber)
            {
                notificationFireDates[0] = DateUtil.FutureDay(ConvertIntToDay(secondNotificationDayNumber), 11);
                notificationFireDates[1] = DateUtil.FutureDay(ConvertIntToDay(firstNotificationDayNumber), 19);
            }
            else if (currentDayNumber >= secondNotificationDayNumber || currentDayNumber < firstNotificationDayNumber)
            {
                notificationFireDates[0] = DateUtil.FutureDay(ConvertIntToDay(firstNotificationDayNumber), 19);
                notificationFireDates[1] = DateUtil.FutureDay(ConvertIntToDay(secondNotificationDayNumber), 11);
            }

            // Both fire days are recorded whichever offer was asked for, and slot 0 is returned
            // for FirstOffer even when it holds the second configured weekday.
            FirstOfferFireDay = notificationFireDates[0].DayOfYear;
            SecondOfferFireDay = notificationFireDates[1].DayOfYear;

            if (notificationKey == FirstOffer)
            {
                return notificationFireDates[0];
            }
            else if (notificationKey == SecondOffer)
            {
                return notificationFireDates[1];
            }
        }

        // Non-offer keys must exist and hold an integer string: a missing key throws
        // KeyNotFoundException, and a value like "3.5" throws FormatException. Example:
        // FirstRetensionMessage "2" requested on a morning gives the date two days later at
        // 19:00:00.
        int delayDays = Convert.ToInt32(notificationsConfig[notificationKey]);

        DateTime date = DateTime.Now.AddDays(delayDays);
        date = new DateTime(date.Year, date.Month, date.Day, 19, 0, 0);

        return date;
    }

    /// <summary>
    /// Returns the config value as an int, or 0 when the key is absent; with the defaults, RateUs
    /// gives 3. A non-integer value throws FormatException.
    /// </summary>
    int ILocalNotificationsModel.GetRequiredLaunchesNumber(string notificationKey)
    {
        if (notificationsConfig.ContainsKey(notificationKey))
        {
            return Convert.ToInt32(notificationsConfig[notificationKey]);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns the raw config text, or an empty string for an unknown key. Multi-value entries such
    /// as ShopOfferKey or the featured app lists come back unsplit, with commas or pipes between
    /// the items.
    /// </summary>
    string ILocalNotificationsModel.GetLoadedStringData(string key)
    {
        if (notificationsConfig.ContainsKey(key))
        {
            return notificationsConfig[key].ToString();
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Changes only the in-memory flag; it persists on the next Save.
    /// </summary>
    void ILocalNotificationsModel.MarkOfferNotificationsAsSent()
    {
        offerNotificationsWereSent = true;
    }

    /// <summary>
    /// Clears the in-memory list only; the stored data changes on the next Save.
    /// </summary>
    void ILocalNotificationsModel.RemoveAllNotifications()
    {
        activeNotifications.Clear();
    }

    /// <summary>
    /// Writes every value and then flushes with PlayerPrefs.Save. The install day is written only
    /// when AppEnteredTimes is exactly 1, and it takes today's day of the year rather than the
    /// InstallDate property.
    /// </summary>
    void ILocalNotificationsModel.Save()
    {
        List<string> dataList = new List<string>();

        foreach (LocalNotificationImplementation notification in activeNotifications)
        {
            dataList.Add(notification.ToString());
        }

        if (AppEnteredTimes == 1)
        {
            PlayerPrefs.SetInt(InstallDateKey, DateTime.Now.DayOfYear);
        }

        PlayerPrefs.SetInt(LastRateUsShownDayKey, LastRateUsShownDay);

        PlayerPrefs.SetInt(AppEnteredTimesKey, AppEnteredTimes);
        PlayerPrefs.SetInt(FirstOfferFireDayKey, FirstOfferFireDay);
        PlayerPrefs.SetInt(SecondOfferFireDayKey, SecondOfferFireDay);

        PlayerPrefs.SetInt(AppWasRatedKey, AppWasRated ? 1 : 0);
        PlayerPrefs.SetInt(GeneralNotificationsActivity, AreNotificationsActive ? 1 : 0);
        PlayerPrefs.SetInt(OfferNotificationsStatusKey, offerNotificationsWereSent ? 1 : 0);

        // Each notification is stored as its ToString() text, which LoadActiveNotificationsData
        // later splits on '_' to rebuild it.
        PlayerPrefs.SetString(ActiveNotificationsKey, Com.Viperstudio.Utils.Json.Serialize(dataList));
        PlayerPrefs.SetString(NotificationsDatesConfigKey, Com.Viperstudio.Utils.Json.Serialize(notificationsConfig));
                
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Splits each stored string on '_' and passes the first two pieces to the constructor. An
    /// entry with no underscore throws IndexOutOfRangeException, and anything after a second
    /// underscore is dropped. An empty stored value or a null parse result leaves the list empty.
    /// </summary>
    private void LoadActiveNotificationsData()
    {
        activeNotifications = new List<LocalNotificationImplementation>();

        List<object> activeNotificationsStrings = new List<object>();

        string rawData = PlayerPrefs.GetString(ActiveNotificationsKey, string.Empty);

        if (rawData != string.Empty)
        {
            activeNotificationsStrings = UnityEngine.Purchasing.MiniJsonExtensions.ArrayListFromJson(rawData);
        }

        if (activeNotificationsStrings != null)
        {
            for (int i = 0; i < activeNotificationsStrings.Count; i++)
            {

                string[] notificationKeyAndText = activeNotificationsStrings[i].ToString().Split('_');
                activeNotifications.Add(new LocalNotificationImplementation(notificationKeyAndText[0], notificationKeyAndText[1]));
            }
        }
    }

    /// <summary>
    /// A stored non-empty config is used as-is, with its values turned to strings, and none of the
    /// defaults below are merged into it. The defaults apply only when nothing is stored or the
    /// stored text parses to null or an empty object.
    /// </summary>
    private void LoadNotificationsConfig()
    {
        notificationsConfig = new Dictionary<string, string>();

        Dictionary<string, object> rawData;

        var configData = PlayerPrefs.GetString(NotificationsDatesConfigKey, string.Empty);

        if (configData != string.Empty)
        {
            rawData = UnityEngine.Purchasing.MiniJsonExtensions.HashtableFromJson(configData);

            if (rawData != null && rawData.Count > 0)
            {
                foreach (KeyValuePair<string, object> kvp in rawData)
                {
                    // JSON values may arrive as numbers or strings; ToString() keeps them all as
                    // text, so every read converts them the same way.
                    notificationsConfig[kvp.Key] = kvp.Value.ToString();
                }
                return;
            }
        }

        // The retention entries are day delays read by GetNotificationDate, and the two offer
        // entries are the DayOfWeek numbers it uses.
        notificationsConfig[FirstRetensionMessage] = "2";
        notificationsConfig[SecondRetensionMessage] = "4";
        notificationsConfig[ThirdRetensionMessage] = "5";

        notificationsConfig[FirstOffer] = "3";
        notificationsConfig[SecondOffer] = "6";

        notificationsConfig[CrossAppOffering] = "8";
        notificationsConfig[UpgradeOffer] = "5";

        notificationsConfig[RateUs] = "3";


        notificationsConfig[CrossAppLinkAndroid] = "https://play.google.com/store/apps/details?id=com.example.coloringapp";
        notificationsConfig[CrossAppLinkIOS] = "https://itunes.apple.com/us/app/example-coloring-app/id1000000001?mt=8";

        notificationsConfig[ShopOfferKey] = "unlock_all_games,unlock_tracing_activity,unlock_all_collectibles,unlock_premium_pack_superoffer";

        notificationsConfig[FeaturedAppsAndroidKey] = "https://play.google.com/store/apps/details?id=com.example.wordsapp|https://play.google.com/store/apps/details?id=com.example.animalsapp|https://play.google.com/store/apps/details?id=com.example.englishapp";
        notificationsConfig[FeaturedAppsIOSKey] = "https://itunes.apple.com/app/example-words-app/id1000000002?mt=8|https://itunes.apple.com/app/example-animals-app/id1000000003?mt=8|https://itunes.apple.com/app/example-english-app/id1000000004?mt=8";

        notificationsConfig["English_UK"] = "3.5";
        notificationsConfig["English_US"] = "3.2";

        notificationsConfig["French"] = "3.9";
        notificationsConfig["German"] = "3.5";
        notificationsConfig["Italian"] = "3.6";
        notificationsConfig["Portuguese"] = "3.4";
        notificationsConfig["Spanish"] = "4.2";
        notificationsConfig["SpanishLatam"] = "4";
        notificationsConfig["Arabic"] = "4.8";
        notificationsConfig["Hindi"] = "3.4";
        notificationsConfig["Indonesian"] = "4.6";
        notificationsConfig["Japanese"] = "3.7";
        notificationsConfig["Malayalam"] = "4.1";
        notificationsConfig["Russian"] = "3.9";
        notificationsConfig["Turkish"] = "4";
        notificationsConfig["Vietnamese"] = "4.8";
        notificationsConfig["Chinese"] = "3.5";
        notificationsConfig["Filipino"] = "5.3";
    }

    /// <summary>
    /// Relies on DayOfWeek numbering, from Sunday = 0 to Saturday = 6. ConvertIntToDay casts back
    /// without a range check.
    /// </summary>
    private int ConvertDayToInt(DayOfWeek day)
    {
        return (int)day;
    }

    private DayOfWeek ConvertIntToDay(int dayNumber)
    {
        return (DayOfWeek)dayNumber;
    }
}
}
