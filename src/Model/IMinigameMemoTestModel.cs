namespace Velterel.Model
{
    public interface IMinigameMemoTestModel
    {
        void Initialize(object data);
        void PieceSelected(MemoTestItem item);
    }
}
