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
    }
}
