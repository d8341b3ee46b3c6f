namespace Velterel.View
{
    public enum FairMenuEvent
    {
        MiniGameSelected
    }
}
