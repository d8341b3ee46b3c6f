namespace Velterel.Service
{
    public interface IPopupNotificationsService
    {
        void Init();
    }
}
