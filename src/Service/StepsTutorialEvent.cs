namespace Velterel.Service
{
    public enum StepsTutorialEvent
    {
        TutorialStepChanged
    }
}
