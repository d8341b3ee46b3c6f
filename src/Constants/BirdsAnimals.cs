namespace Velterel.Constants
{
    public enum BirdsAnimals
    {
        Tucan,
        Flamingo,
        Heron,
        Condor,
        Crow,
        Pelican,
        Eagle,
        Toucan,
        Hawk,
        Seagull
    }
}
