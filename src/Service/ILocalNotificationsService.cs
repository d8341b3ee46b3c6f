namespace Velterel.Service
{
    public interface ILocalNotificationsService
    {
        void Init();
        void ActivateLocalNotifications();
        void ClearNotifications();
    }
}
