namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The backups of the local data sources.
    /// </summary>
    public static class BackupManager
    {
        /// <summary>
        /// Makes the backup that waits for its time, before the application ends; the build schedules none, so none waits.
        /// </summary>
        public static void ForcePendingBackup()
        {
        }
    }
}
