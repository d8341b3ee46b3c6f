namespace Velterel.Model
{
    // Order of the main menu scroller: Jungle first (0), Ice last (7).
    public enum Area
    {
        Jungle,
        Farm,
        Forest,
        Home,
        Insects,
        Birds,
        Sea,
        Ice
    }
}
