namespace Velterel.Constants
{
    public enum ForestAnimals
    {
        Owl,
        Beaver,
        Fox,
        Deer,
        Woodpecker,
        Panda,
        Skunk,
        Raccoon,
        Koala,
        Bat
    }
}
