namespace Velterel.Model
{
    public interface IMinigameMatchItModel
    {
        void Initialize(object data);
        void PieceSelected(int rowIndex, int piece);
        void Reset();
    }
}
