namespace Velterel.Service
{
    public interface IContentUpdater
    {
        void UpdateContentIfRequired();
    }
}
