namespace Velterel.Constants
{
    public enum JungleAnimals
    {
        Lion,
        Monkey,
        Crocodile,
        Hippo,
        Gorilla,
        Giraffe,
        Elephant,
        Tiger,
        Bear,
        Snake
    }
}
