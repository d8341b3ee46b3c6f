namespace Velterel.Constants
{
    public enum FarmAnimals
    {
        Cow,
        Chicken,
        Horse,
        Sheep,
        Chick,
        Peacock,
        Duckling,
        Rooster,
        Pig,
        Pigeon
    }
}
