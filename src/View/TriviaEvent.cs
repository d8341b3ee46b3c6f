namespace Velterel.View
{
    public enum TriviaEvent
    {
        AnimalClicked,
        AfterAnimalSelection,
        NewDifficultyLevelShown
    }
}
