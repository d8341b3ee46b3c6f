using System;

namespace Velterel.Model
{
    public interface ILocalNotificationsModel
    {
        int InstallDate { get; }
        int LastRateUsShownDay { get; set; }
        int AppEnteredTimes { get; set; }
        int FirstOfferFireDay { get; }
        int SecondOfferFireDay { get; }
        bool AppWasRated { get; set; }
        bool AreNotificationsActive { get; set; }
        bool NeedToSetOfferNotifications { get; }

        void Load();
        void Save();
        void AddActiveNotification(LocalNotificationImplementation notification);
        void RemoveNotification(LocalNotificationImplementation notification);
        void RemoveAllNotifications();
        LocalNotificationImplementation GetActiveNotification(string notificationType);
        DateTime GetNotificationDate(string notificationKey);
        int GetRequiredLaunchesNumber(string notificationKey);
        string GetLoadedStringData(string key);
        void MarkOfferNotificationsAsSent();
    }
}
