namespace Velterel.Service
{
    // Bound in AppContext as IDownloadablesService; nothing in the game injects it yet.
    public class DownloadablesService : IDownloadablesService
    {
    }
}
