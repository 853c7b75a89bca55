namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a synchronizer entry: its source, where and how the entries it makes go, and what becomes of
    /// those it no longer finds.
    /// </summary>
    public class SyncConnection
    {
        public SyncConnectionType SyncType { get; set; }

        public bool IsSilent { get; set; }

        public string DestinationGroup { get; set; } = string.Empty;

        public bool CreateVirtualGroups { get; set; }

        public string TemplateID { get; set; }

        public SyncField[] Fields { get; set; } = [];

        public SyncEntryMismatchAction EntryMismatchAction { get; set; }

        public string EntryMismatchDestinationGroup { get; set; }

        public string EntryMismatchExpirationMessage { get; set; }

        // CSV

        public string FileName { get; set; }

        // Bitwarden

        public BitwardenHostMode BitwardenHostMode { get; set; }

        public string BitwardenCustomUrl { get; set; }

        public string BitwardenClientID { get; set; }

        public string BitwardenClientSecret { get; set; }

        public string BitwardenPassword { get; set; }

        public string BitwardenMyVaultName { get; set; } = "My Vault";

        public string[] BitwardenFolders { get; set; } = [];

        public string[] BitwardenCollectionIDs { get; set; } = [];

        public bool BitwardenCreateTags { get; set; }

        // VMware

        public string Host { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public VMWareApiMode VMwareApiMode { get; set; }

        public string VMWareDatacenterId { get; set; }

        public VMWareSyncConnectionType VMWareConnectionType { get; set; }

        public SyncHostSource HostSource { get; set; }

        public bool UseIPAddress { get; set; }

        public string ExcludeByNameFilter { get; set; }

        public bool GroupFilteringEnabled { get; set; }

        public string GroupFilter { get; set; }

        public string ConnectionSubType { get; set; }
    }
}
