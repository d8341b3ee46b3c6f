namespace Velterel.Model
{
    public interface IStepsTutorialModel
    {
        void Load();
        StepData GetCurrentStepData();
        void CompleteCurrentStep();
    }
}
