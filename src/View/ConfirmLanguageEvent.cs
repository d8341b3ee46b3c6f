namespace Velterel.View
{
    public enum ConfirmLanguageEvent
    {
        Confirmed
    }
}
