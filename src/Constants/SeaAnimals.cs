namespace Velterel.Constants
{
    public enum SeaAnimals
    {
        Dolphin,
        SeaHorse,
        SwordFish,
        Star,
        Crab,
        Turtle,
        BlowFish,
        Shark,
        Octopus,
        Stingray
    }
}
