namespace Velterel.Service
{
    public interface ISoundService
    {
        void Init();
    }
}
