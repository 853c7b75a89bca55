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

        public DefaultBoolean AutoLockAutomaticallyReconnectOnActivity { get; set; }

        public DefaultBoolean AutoLockGoOfflineIfAvailable { get; set; }

        public DefaultBoolean AutoLockOnStandby { get; set; }

        /// <summary>
        /// Minutes of inactivity before the data source is disconnected.
        /// </summary>
        public int AutoLockTimeOut { get; set; }

        /// <summary>
        /// The kinds of entry (their type IDs) that the data source leaves out of its vaults.
        /// </summary>
        public List<string> ExcludedTypeIDs { get; set; } = new List<string>();

        public bool IsExcludedType(string typeID) => ExcludedTypeIDs.Contains(typeID);

        public Hub.Clients.VaultContentType VaultContentType { get; set; }

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; } = WebBrowserExtensionMode.Default;

        /// <summary>
        /// The message that the administrator leaves for the users of the data source.
        /// </summary>
        public string SystemMessage { get; set; }

        /// <summary>
        /// Users who do not administer the data source may run its synchronizers.
        /// </summary>
        public bool EnableSynchronizationByNonAdministrators { get; set; }

        public RiskyEvents RiskyEvents { get; set; }

        /// <summary>
        /// The data source is disconnected (or goes offline) when the application closes.
        /// </summary>
        public DefaultBoolean AutoLockOnClose { get; set; }

    

        public AddEntryMode AddEntryMode { get; set; }

        public bool AllowLocalTemplates { get; set; } = true;

        public bool AllowSharedTemplates { get; set; } = true;

        /// <summary>
        /// How the user is written in the entries' logs (created by, updated by).
        /// </summary>
        public ConnectionLogUserType ConnectionLogUserType { get; set; }

        /// <summary>
        /// The users may send an entry's values with Daldevel Send.
        /// </summary>
        public bool EnableDaldevelSend { get; set; }
    }
}
