namespace Velterel.Service
{
    public enum ConnectionResultEnum
    {
        Pending,
        HasInternet,
        NoInternet
    }
}
