namespace Velterel.View
{
    public enum GameCoverEvent
    {
        Finished
    }
}
