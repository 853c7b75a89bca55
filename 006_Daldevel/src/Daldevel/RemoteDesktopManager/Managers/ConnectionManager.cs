namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        /// <summary>
        /// The data source in use.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;
    }
}
