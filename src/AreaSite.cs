// Where an area view is shown: as a slide of the main menu or as the location the kid walks through
public enum AreaSite
{
    MainMenu,
    Location
}
