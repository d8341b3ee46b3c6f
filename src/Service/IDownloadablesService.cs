namespace Velterel.Service
{
    // Bound in AppContext; nothing in the game injects it yet, so it asks for no members.
    public interface IDownloadablesService
    {
    }
}
