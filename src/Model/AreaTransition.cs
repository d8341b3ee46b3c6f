namespace Velterel.Model
{
    // The connector to the right of the Area with the same number.
    public enum AreaTransition
    {
        JungleFarm,
        FarmForest,
        ForestHome,
        HomeInsects,
        InsectsBirds,
        BirdsSea,
        SeaIce,
        IceJungle
    }
}
