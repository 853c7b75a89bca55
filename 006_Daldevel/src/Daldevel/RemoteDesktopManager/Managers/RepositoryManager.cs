namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The vaults (repositories) of the data source in use.
    /// </summary>
    public static class RepositoryManager
    {
        /// <summary>
        /// Stays on the offline copy while changing vaults.
        /// </summary>
        public static bool KeepOfflineMode { get; set; }

        private static readonly System.Collections.Generic.Dictionary<string, string> currentRepositories = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// The data source holds several vaults: the server data sources do.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine)
        {
            return engine.DataSource?.IsEnterpriseDataSource ?? false;
        }

        public static bool IsCurrentRepository(string dataSourceID, string repositoryID)
        {
            lock (currentRepositories)
                return currentRepositories.TryGetValue(dataSourceID, out var current) ? current == repositoryID : string.IsNullOrEmpty(repositoryID);
        }

        public static void ChangeRepository(ConnectionEngine engine, System.Guid repositoryID)
        {
            lock (currentRepositories)
                currentRepositories[engine.DataSource.ID.ToString()] = repositoryID.ToString();
        }

        /// <summary>
        /// The name of a vault of the data source; the data sources here do not name their vaults, so its ID.
        /// </summary>
        public static string GetRepositoryName(ConnectionEngine engine, System.Guid repositoryID)
        {
            return repositoryID.ToString();
        }
    }
}
