namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The data source and vault (repository) that the app works on.
    /// </summary>
    public static class RepositoryManager
    {
        /// <summary>
        /// The data source and vault are the ones open in the app.
        /// </summary>
        public static bool IsCurrentRepository(string dataSourceID, string repositoryID)
        {
            var dataSource = EngineCurrencyManager.DataSourceEngine?.DataSource;

            return dataSource != null && dataSource.IDString == dataSourceID && (dataSource.RepositoryID ?? string.Empty) == (repositoryID ?? string.Empty);
        }
    }
}
