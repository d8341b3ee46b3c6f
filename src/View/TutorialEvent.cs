namespace Velterel.View
{
    public enum TutorialEvent
    {
        Finished
    }
}
