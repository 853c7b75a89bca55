namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings that a data source imposes on its users.
    /// </summary>
    public class DataSourceSettings
    {
        public DefaultBoolean AllowSubConnection { get; set; }

        public OfflineMode OfflineMode { get; set; }

        /// <summary>
        /// The largest document (in MB) that the offline copy takes.
        /// </summary>
        public int OfflineModeDocumentSyncMaximumFileSize { get; set; }

        public SynchronizeDocumentToOfflineMode SynchronizeDocumentToOfflineMode { get; set; }

        /// <summary>
        /// The message that the administrator leaves for the users of the data source.
        /// </summary>
        public string SystemMessage { get; set; }
    }
}
