namespace Velterel.Service
{
    public interface IAnalyticsService
    {
        void Init();
    }
}
