/*
 * Holds the options that the app reads from and writes to its option file through XML
 * serialization, with the XmlIgnore properties kept only in memory and the legacy data sources
 * written under the element name DataSources. The data sources live in one array reached by two
 * names: DataSourcesLegacy is what the serializer sees, EncryptedDataSources reads it and replaces
 * it only with a non-null array, and ExcludeDataSources sets it to null. Collections without
 * setters are created with the object and live as long as it does. Lookups on arrays that may be
 * null, the excluded types and the refresh tokens, fall back to nothing. BeforeSave is the hook
 * that derived options override to write their own state before a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The options that every edition of the app keeps; the app's own options derive from it.
    /// </summary>
    public class BaseOption
    {
        /// <summary>
        /// The data sources as the option file held them before they moved to the sensitive options.
        /// </summary>
        [XmlArray("DataSources")]
        public BaseConnectionDataSource[] DataSourcesLegacy { get; set; } = Array.Empty<BaseConnectionDataSource>();

        /// <summary>
        /// Has no setter, so the list is made with the object and stays the same instance; code and
        /// the XML reader add to it instead of replacing it.
        /// </summary>
        public List<string> DeleteOnStartUp { get; } = new List<string>();

        /// <summary>
        /// The data sources as the option file holds them; a value held back while locked (none) leaves them as they are.
        /// </summary>
        [XmlIgnore]
        public BaseConnectionDataSource[] EncryptedDataSources
        {
            // Uses DataSourcesLegacy as its only store, so whatever is assigned through either
            // name is what both return; after ExcludeDataSources this getter returns null.
            get => DataSourcesLegacy;
            set
            {
                // A null assignment is dropped and the earlier array stays, while any non-null
                // array, even an empty one, replaces it.
                if (value != null)
                    DataSourcesLegacy = value;
            }
        }

        /// <summary>
        /// The data sources as read while the application password has not opened them yet.
        /// </summary>
        [XmlIgnore]
        public BaseConnectionDataSource[] EncryptedDataSourcesPlain { get; set; }

        /// <summary>
        /// Like DeleteOnStartUp, this list is made with the object and is never replaced, only
        /// filled or cleared.
        /// </summary>
        public SortableBindingList<string> LogMessageFilters { get; } = new SortableBindingList<string>();

        public AIConfiguration AI { get; set; }

        public int AgentConnectionTimeOut { get; set; }

        /// <summary>
        /// Kept out of the XML, so the password exists only in memory and is null on an object just
        /// read from the file.
        /// </summary>
        [XmlIgnore]
        public System.Security.SecureString ApplicationPassword { get; set; }

        public bool ApplicationPasswordEncrypt { get; set; }

        public AzureBastionVPNMode AzureBastionVPNMode { get; set; }

        public int BatchOpenWaitInterval { get; set; }

        public string CerbyCLIPath { get; set; }

        public bool CheckForUpdateAtStartup { get; set; }

        public AutoUpdateType CheckForUpdateType { get; set; }

        public string CheckForUpdateVersionToSkip { get; set; }

        public ClipboardCopyMethod ClipboardCopy { get; set; }

        public string[] ConnectionStatusReportSelectedStatusIDs { get; set; }

        public DateTime CreationDate { get; set; }

        public string CurrentLanguage { get; set; }

        public bool CustomInstallerUseNewConfiguration { get; set; }

        public string DaldevelAccountApplicationPassword { get; set; }

        /// <summary>
        /// Kept as a plain int so that IsDebugLevel can compare it with the numeric value of a
        /// DebugLevel member.
        /// </summary>
        public int DebugLevel { get; set; }

        public FtpApplication DefaultFtpApplication { get; set; }

        public WebBrowserApplication DefaultLogMeInApplication { get; set; }

        public string DefaultMD5Hash { get; set; }

        public string DefaultMailToBody { get; set; }

        public string DefaultMailToSubject { get; set; }

        public bool DefaultOpenEmbedded { get; set; }

        public string DefaultPlayList { get; set; }

        public ProxySettings DefaultProxy { get; set; }

        public string DefaultSaveAsDocumentPath { get; set; }

        public string DefaultScreenShotFolder { get; set; }

        public VNCType DefaultVNCApplication { get; set; }

        public bool DisableMultiThreadLoading { get; set; }

        public bool DisableSendingAnalytics { get; set; }

        public bool DisableTimedCaches { get; set; }

        public bool DisableUserGravatar { get; set; }

        public string DuplicateEntryStartAtFormat { get; set; }

        public string DuplicateEntrySuffix { get; set; }

        public DuplicateEntrySuffixMethod DuplicateEntrySuffixMethod { get; set; }

        public string EncryptionInfo { get; set; }

        public string ErrorCompany { get; set; }

        public string ErrorEmail { get; set; }

        public bool ErrorIncludeApplicationLogs { get; set; }

        public bool ErrorIncludeDiagnostic { get; set; }

        public string ErrorName { get; set; }

        /// <summary>
        /// May be null, which IsExludedType treats as no type excluded; a match needs the exact ID
        /// string.
        /// </summary>
        public string[] ExcludedTypes { get; set; }

        public int FilterMaxItem { get; set; }

        public DefaultBoolean ForceLocalhostWithDynamicPort { get; set; }

        public FreeRDPCodecLevel FreeRDPCodecLevel { get; set; }

        public string GoogleAuthenticatorAccountNameOverride { get; set; }

        public bool IncludeContactsInFilter { get; set; }

        public bool IncludeCredentialsInFilter { get; set; }

        public bool IncludeDataEntryInFilter { get; set; }

        public bool IncludeDocumentsInFilter { get; set; }

        public bool IncludeExpiredEntryInReport { get; set; }

        public bool IncludeExpiredPassportInReport { get; set; }

        public bool IncludeExpiredSoftwareRenewalInReport { get; set; }

        public bool IncludeExpiredWarrantyInReport { get; set; }

        public bool IncludeExpiringEntryInReport { get; set; }

        public bool IncludeExpiringPassportInReport { get; set; }

        public bool IncludeExpiringSoftwareRenewalInReport { get; set; }

        public bool IncludeExpiringWarrantyInReport { get; set; }

        public bool IncludeKeywordInFilter { get; set; }

        public bool IncludeSessionToolsInFilter { get; set; }

        public bool IncludeSessionsInFilter { get; set; }

        public bool IncludeShortcutsInFilter { get; set; }

        public bool IncludeStatusMessageInReport { get; set; }

        public bool IncludeSyncInFilter { get; set; }

        public bool IncludeVPNInFilter { get; set; }

        public InventoryOption Inventory { get; set; }

        public TriStateBoolean KeePassFileChecking { get; set; }

        public DefaultBoolean KeePassNameFilteringCaseSensitive { get; set; }

        public KeePassNameFilteringMode KeePassNameFilteringMode { get; set; }

        public bool KeepDaldevelAccountLoggedIn { get; set; }

        public string LastOpenedPlayList { get; set; }

        public bool LoadSubConnectionInTreeView { get; set; }

        public LocalLogRecordType LocalLogRecord { get; set; }

        public LogConnectionType LogConnection { get; set; }

        public string[] LucidRefreshTokenArray { get; set; }

        public int MRUMaxItem { get; set; }

        public int MRUPasswordPatternMaxItem { get; set; }

        public bool MultiOpenConnectionWarning { get; set; }

        public int MultiOpenConnectionWarningCount { get; set; }

        public int NotificationDontShowExpiredAfterCount { get; set; }

        public int NotificationExpiringDays { get; set; }

        public int NotificationExpiringPassportDays { get; set; }

        public int NotificationExpiringSoftwareRenewalDays { get; set; }

        public int NotificationExpiringWarrantyDays { get; set; }

        public int NotificationTodoDueDays { get; set; }

        public string OfflinePassword { get; set; }

        public string OfflineSafePassword { get; set; }

        public OfflineSecurity OfflineSecurity { get; set; }

        public byte[] OptionEncryptionPacked { get; set; }

        public byte[] OptionSensitivePacked { get; set; }

        public PasswordConfiguration PasswordGenerator { get; set; }

        public PingConnectionMethod PingConnectionMethod { get; set; }

        public int PingTimeout { get; set; }

        public bool PlayListConfirmationAtStartup { get; set; }

        public int ProfilerLevel { get; set; }

        public string RDMOUserName { get; set; }

        public ConnectionDisplayMode RDPDisplayMode { get; set; }

        public DisplayMonitor RDPDisplayMonitor { get; set; }

        public bool RibbonExpanded { get; set; }

        public string RoboFormDevideId { get; set; }

        public string SafeDaldevelAccountApplicationPassword { get; set; }

        public bool SearchForSimilarCredentialsOnEmptyPrivateVaultSearchResult { get; set; }

        public string SelectedNewEntryItem { get; set; }

        public ItemTypeEnum SelectedNewEntryNode { get; set; }

        public bool ShareUsageData { get; set; }

        public bool ShowAIAssistantSectionPane { get; set; }

        public bool ShowDashboardSectionPane { get; set; }

        public bool ShowDataSourceNameInTreeView { get; set; }

        public bool ShowSessionSectionPane { get; set; }

        public bool ShowStatusBar { get; set; }

        public bool ShowTopSectionPane { get; set; }

        public TerminalOption Terminal { get; set; }

        public string TreeViewCloakedFolders { get; set; }

        public bool TreeViewHideArchivedEntries { get; set; }

        public bool TreeViewHideDisabledEntries { get; set; }

        public bool TreeViewHideExpiredEntries { get; set; }

        public bool UseZipCryptoCompression { get; set; }

        public bool WakeOnLanAutoCloseMessage { get; set; }

        public int WakeOnLanAutoCloseMessageSeconds { get; set; }

        /// <summary>
        /// Called before the options are written: options that keep state apart from their properties write it back
        /// here; the base keeps none.
        /// </summary>
        public virtual void BeforeSave()
        {
        }

        /// <summary>
        /// Drops the legacy data sources from the option file once the sensitive options hold them.
        /// </summary>
        public void ExcludeDataSources()
        {
            // Unlike the EncryptedDataSources setter, this takes null; XmlSerializer then leaves
            // the array out of the written file, and EncryptedDataSources returns null until a new
            // array is assigned.
            DataSourcesLegacy = null;
        }

        /// <summary>
        /// The user left this kind of entry out of the app.
        /// </summary>
        public bool IsExludedType(string typeID) => ExcludedTypes?.Contains(typeID) == true;

        public IEnumerable<string> GetAllLucidRefreshTokens()
        {
            // Turns a null array into an empty sequence so that callers can iterate without a
            // check; an empty array gives the same result.
            return LucidRefreshTokenArray ?? Enumerable.Empty<string>();
        }

        public bool IsDebugLevel()
        {
            // Passes when the stored level is at least Basic.
            return IsDebugLevel(RemoteDesktopManager.DebugLevel.Basic);
        }

        public bool IsDebugLevel(DebugLevel level)
        {
            // Levels nest by number: with DebugLevel 3, a level whose value is 2 or 3 passes and
            // one whose value is 4 does not; an unset DebugLevel of 0 passes only levels valued 0
            // or below.
            return DebugLevel >= (int)level;
        }

        /// <summary>
        /// The key that hides the obfuscated options in the option file.
        /// </summary>
        protected static string Key()
        {
            return "{5A493E03-76C5-4959-909D-C4931BA8354D}";
        }

        /// <summary>
        /// An update is to be installed at the next check, whatever the user's choice of channel.
        /// </summary>
        [XmlIgnore]
        public bool ForceUpdate { get; set; }

        public WebPrivateSessionMode WebPrivateSessionMode { get; set; }

    

        /// <summary>
        /// Sorts folders as text of the tree's culture; otherwise numbers in names sort by their value.
        /// </summary>
        public bool UseDefaultSort { get; set; }

        public RiskyEvents SessionRiskyEvents { get; set; }

        /// <summary>
        /// The first-start guide is shown at each start (while the application is not locked).
        /// </summary>
        public bool PromptOnboardingOnStartUp { get; set; }
    }
}
