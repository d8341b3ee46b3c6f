namespace Velterel.View
{
    public enum MemoTestEvent
    {
        PieceClicked
    }
}
