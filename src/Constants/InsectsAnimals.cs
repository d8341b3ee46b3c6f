namespace Velterel.Constants
{
    public enum InsectsAnimals
    {
        Bee,
        Grasshopper,
        Mosquito,
        Fly,
        Dragonfly,
        Ant,
        Beetle,
        Cricket,
        Spider,
        Centipede
    }
}
