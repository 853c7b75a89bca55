namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A connection string kept in an entry.
    /// </summary>
    public class DataConnectionString
    {
    }
}
