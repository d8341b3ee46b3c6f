using System;
using Velterel.Model;

namespace Velterel.Service
{
    // Schedules the retention and offer reminders that LocalNotificationsModel keeps.
    // The device's notification centre is not here: registering, scheduling and cancelling
    // on the device (the *OnDevice methods) are written to the log instead.
    public class LocalNotificationsService : ILocalNotificationsService
    {
        [Inject]
        public ILocalNotificationsModel LocalNotificationsModelObject { get; set; }

        private const int RetensionMessagesCount = 3;

        private static readonly string[] NotificationTypes =
        {
            LocalNotificationsModel.FirstRetensionMessage,
            LocalNotificationsModel.SecondRetensionMessage,
            LocalNotificationsModel.ThirdRetensionMessage,
            LocalNotificationsModel.FirstOffer,
            LocalNotificationsModel.SecondOffer
        };

        private static readonly string[] NotificationTexts =
        {
            LocalNotificationsModel.FirstRetensionMessageKey,
            LocalNotificationsModel.SecondRetensionMessageKey,
            LocalNotificationsModel.ThirdRetensionMessageKey,
            LocalNotificationsModel.FirstOfferKey,
            LocalNotificationsModel.SecondOfferKey
        };

        public void Init()
        {
            RegisterOnDevice();
        }

        public void ActivateLocalNotifications()
        {
            for (int i = 0; i < RetensionMessagesCount; i++)
            {
                ScheduleNotification(i);
            }

            if (LocalNotificationsModelObject.NeedToSetOfferNotifications)
            {
                for (int i = RetensionMessagesCount; i < NotificationTypes.Length; i++)
                {
                    ScheduleNotification(i);
                }
                LocalNotificationsModelObject.MarkOfferNotificationsAsSent();
            }

            LocalNotificationsModelObject.Save();
        }

        public void ClearNotifications()
        {
            for (int i = 0; i < NotificationTypes.Length; i++)
            {
                LocalNotificationImplementation notification = LocalNotificationsModelObject.GetActiveNotification(NotificationTypes[i]);
                if (notification != null)
                {
                    CancelOnDevice(notification.ID);
                }
            }
        }

        private void ScheduleNotification(int index)
        {
            string type = NotificationTypes[index];

            LocalNotificationImplementation previous = LocalNotificationsModelObject.GetActiveNotification(type);
            if (previous != null)
            {
                CancelOnDevice(previous.ID);
                LocalNotificationsModelObject.RemoveNotification(previous);
            }

            string id = (index + 1).ToString();
            DateTime fireDate = LocalNotificationsModelObject.GetNotificationDate(type);
            ScheduleOnDevice(id, fireDate, LocalizationModel.GetStringFor(NotificationTexts[index]));
            LocalNotificationsModelObject.AddActiveNotification(new LocalNotificationImplementation(id, type));
        }

        private void RegisterOnDevice()
        {
            ProfilerUtils.Log("LocalNotificationsService. Registered for local notifications", 0, 100);
        }

        private void ScheduleOnDevice(string id, DateTime fireDate, string text)
        {
            ProfilerUtils.Log("LocalNotificationsService. Notification #" + id + " scheduled for " + fireDate + ": " + text, 0, 100);
        }

        private void CancelOnDevice(string id)
        {
            ProfilerUtils.Log("LocalNotificationsService. Notification #" + id + " cancelled", 0, 100);
        }
    }
}
