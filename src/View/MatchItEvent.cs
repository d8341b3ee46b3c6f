namespace Velterel.View
{
    public enum MatchItEvent
    {
        PieceSelected,
        Reset
    }
}
