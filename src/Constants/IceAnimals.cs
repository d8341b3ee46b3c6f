namespace Velterel.Constants
{
    public enum IceAnimals
    {
        Seal,
        SnowshoeHare,
        Reindeer,
        ArcticFox,
        SeaLion,
        PolarBear,
        Whale,
        Orca,
        Walrus,
        Penguin
    }
}
