namespace Velterel.View
{
    public enum AreaMenuEvents
    {
        HomeClicked,
        AreaChanged,
        SaveUserData,
        CollectiblesClicked
    }
}
