namespace Velterel.View
{
    public enum ChooseUserEvent
    {
        Skiped,
        Choosed,
        UsersChanged
    }
}
