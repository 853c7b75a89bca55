namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kinds of data source.
    /// </summary>
    public enum DataSourceType
    {
        Unknown,
        XML,
        SQLite,
        IVAULT,
    }
}
