namespace Velterel.Model
{
    public interface IMinigameTriviaModel
    {
        void Initialize(object data);
        void AnimalSelected(string animalName);
        void AfterAnimalSelection();
        void DifficultyLevelShown();
    }
}
