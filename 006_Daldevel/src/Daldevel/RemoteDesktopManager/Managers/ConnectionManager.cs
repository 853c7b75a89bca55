namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        /// <summary>
        /// The data source in use.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;

        /// <summary>
        /// Where the entry is: its folders and its name.
        /// </summary>
        public static string GetConnectionPath(ConnectionEngine engine, Business.Connection connection)
        {
            return string.IsNullOrEmpty(connection.Group) ? connection.Name : connection.Group + "\\" + connection.Name;
        }
    }
}
