namespace Velterel.Service
{
    public interface ICameraService
    {
        void Init();
    }
}
