namespace Velterel.Service
{
    public interface IStepsTutorialService
    {
        void Init();
    }
}
