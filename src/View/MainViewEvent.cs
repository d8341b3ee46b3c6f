namespace Velterel.View
{
    public enum MainViewEvent
    {
        Started,
        MinutePassed
    }
}
