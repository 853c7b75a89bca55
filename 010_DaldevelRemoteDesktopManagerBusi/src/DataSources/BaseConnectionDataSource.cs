using System;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source as the options hold it: its identity, its credentials and how it is saved.
    /// </summary>
    [XmlInclude(typeof(XmlConnectionDataSource))]
    [XmlInclude(typeof(DaldevelOnlineDriveConnectionDataSource))]
    [XmlInclude(typeof(HubConnectionDataSource))]
    [XmlInclude(typeof(HubPersonalConnectionDataSource))]
    [XmlInclude(typeof(DropBoxConnectionDataSource))]
    [XmlInclude(typeof(FtpConnectionDataSource))]
    [XmlInclude(typeof(GoogleDriveConnectionDataSource))]
    [XmlInclude(typeof(MariaDBConnectionDataSource))]
    [XmlInclude(typeof(MySQLConnectionDataSource))]
    [XmlInclude(typeof(RDMOConnectionDataSource))]
    [XmlInclude(typeof(RDMSConnectionDataSource))]
    [XmlInclude(typeof(S3ConnectionDataSource))]
    [XmlInclude(typeof(SFTPConnectionDataSource))]
    [XmlInclude(typeof(SQLServerConnectionDataSource))]
    [XmlInclude(typeof(SQLiteConnectionDataSource))]
    [XmlInclude(typeof(WebConnectionDataSource))]
    [XmlInclude(typeof(WebDavConnectionDataSource))]
    public class BaseConnectionDataSource
    {
        public Guid ID { get; set; }

        public bool IsDefault { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public bool ProtectWithFingerprint { get; set; }

        [XmlIgnore]
        public SerializationMode SerializationMode { get; set; }

        public bool SharedSettingsSupported { get; set; }

        public string UserName { get; set; }

        public void AssignCredentials(BaseConnectionDataSource dataSource)
        {
            UserName = dataSource.UserName;
            Password = dataSource.Password;
        }

        public bool DatasourceMatches(BaseConnectionDataSource dataSource)
        {
            return ID == dataSource.ID;
        }

        /// <summary>
        /// Brings a data source read from an older file to the current form: each one has its own identity.
        /// </summary>
        public void Migrate()
        {
            if (ID == Guid.Empty)
                ID = Guid.NewGuid();
        }

        /// <summary>
        /// Gives a new data source of this kind its usual settings; the base kind has none.
        /// </summary>
        public virtual void SetDefaultSettings()
        {
        }

        /// <summary>
        /// The content of an entry's attachment; the kinds of data source in the build keep no attachments.
        /// </summary>
        public virtual byte[] LoadAttachment(string connectionID, PrivateAttachmentType type)
        {
            return null;
        }

        /// <summary>
        /// The signed-in user of the data source.
        /// </summary>
        [XmlIgnore]
        public RemoteDesktopManager.Managers.ContextSubDataSource Context { get; } = new RemoteDesktopManager.Managers.ContextSubDataSource();
        public string Duo { get; set; }

        public string DuoApiHostname { get; set; }

        public string DuoIntegrationKey { get; set; }

        public string DuoSecretKey { get; set; }

        public string DuoUsername { get; set; }

        public string GoogleAuthenticator { get; set; }

        [XmlIgnore]
        public bool IsLogged { get; set; }

        /// <summary>
        /// The two-factor check of this session has passed.
        /// </summary>
        [XmlIgnore]
        public bool IsTwoFactorChecked { get; set; }

        /// <summary>
        /// The data source asks for its second factor and this session has not passed it yet.
        /// </summary>
        public bool IsTwoFactorLocked => TwoFactorInfo != null && TwoFactorInfo.IsAvailable && !IsTwoFactorChecked;

        public TwoFactorInfo TwoFactorInfo { get; set; }

        public VaultMode VaultMode { get; set; }

        /// <summary>
        /// The data source whose vault this one shows when its vault mode is on.
        /// </summary>
        [XmlIgnore]
        public BaseConnectionDataSource VaultModeParentDataSource { get; set; }

        public string VersionStamp { get; set; }

        public string Yubikey { get; set; }

        /// <summary>
        /// The data source's two-factor settings, those of the parent data source when this one shows its vault.
        /// </summary>
        public TwoFactorInfo GetResolvedTwoFactorInfo()
        {
            if (VaultMode != VaultMode.Off && VaultModeParentDataSource != null)
                return VaultModeParentDataSource.GetResolvedTwoFactorInfo();

            return TwoFactorInfo ?? new TwoFactorInfo();
        }

        public PamSubDataSource Pam { get; } = new PamSubDataSource();

        public SecuritySubDataSource Security { get; } = new SecuritySubDataSource();

        [XmlIgnore]
        public virtual DataSourceType DataSourceType => DataSourceType.Unknown;

        /// <summary>
        /// A data source of the server editions, which hold the licence of their users.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsEnterpriseDataSource => false;

        /// <summary>
        /// Where the data source is, for an error report; nothing by default.
        /// </summary>
        public virtual string GetErrorMessageInformation()
        {
            return string.Empty;
        }

        /// <summary>
        /// The engine working on this data source.
        /// </summary>
        [XmlIgnore]
        public ConnectionEngine Engine { get; set; }

        /// <summary>
        /// The user cancelled the connection: no prompt until the flag is cleared.
        /// </summary>
        [XmlIgnore]
        public bool UserCancelled { get; set; }

        [XmlIgnore]
        public bool IsGoingOnline { get; set; }

        /// <summary>
        /// Goes to the offline copy without asking when the data source cannot be reached.
        /// </summary>
        public bool AutoGoOffline { get; set; }

        /// <summary>
        /// The ID that the database behind the data source gives itself, read once connected; a file has none.
        /// </summary>
        [XmlIgnore]
        public string DatabaseID { get; set; }

        /// <summary>
        /// The data source is a Daldevel Server, which moves entries between folders itself.
        /// </summary>
        public bool IsDvls => this is RDMSConnectionDataSource;

        /// <summary>
        /// Reads the passwords of an entry that are kept apart from it; the kinds of data source in the build keep them in the entry.
        /// </summary>
        public virtual void ResolvePasswords(RemoteDesktopManager.ConnectionEngine engine, Connection connection)
        {
        }

        public string IDString => ID.ToString();

        /// <summary>
        /// The vault (repository) of the data source that is open; the data sources here have only their default one.
        /// </summary>
        [XmlIgnore]
        public string RepositoryID { get; set; } = string.Empty;

        /// <summary>
        /// The data source is a Hub (business or personal).
        /// </summary>
        public virtual bool IsHub => false;

        public virtual bool IsHubPersonal => false;

        /// <summary>
        /// The data source works on its offline copy.
        /// </summary>
        [XmlIgnore]
        public bool IsOffline { get; set; }

        /// <summary>
        /// The data source has users and permissions of its own (its security settings say so); the local kinds have none.
        /// </summary>
        public bool IsSecuritySupported => Security.IsSupported;

        /// <summary>
        /// The sessions that the data source's users have open.
        /// </summary>
        [XmlIgnore]
        public ConnectionStateSubDataSource State { get; } = new ConnectionStateSubDataSource();

        /// <summary>
        /// While a batch runs, the saved entries are written once, when it ends.
        /// </summary>
        [XmlIgnore]
        public bool IsInBatch { get; private set; }

        public void BeginBatch(ConnectionEngine engine)
        {
            IsInBatch = true;
        }

        public void EndBatch(ConnectionEngine engine)
        {
            IsInBatch = false;
            if (Engine != null)
                SaveConnections(Engine, Engine.Connections.ToArray());
        }

        /// <summary>
        /// Writes the entries where the data source keeps them; the base kind keeps them in its engine only.
        /// </summary>
        public virtual void SaveConnections(ConnectionEngine engine, Connection[] connections)
        {
        }

        /// <summary>
        /// Takes the entries out of where the data source keeps them; the base kind keeps them in its engine only.
        /// </summary>
        public virtual void DeleteConnections(ConnectionEngine engine, Connection[] connections)
        {
        }

        /// <summary>
        /// Whether an entry's sensitive values must be fetched before it is used; the data sources here load them with it.
        /// </summary>
        public bool MustResolveSensitiveProperties => false;

        /// <summary>
        /// Logs the user off the data source (when the application ends); its entries stay away until it is logged on again.
        /// </summary>
        public void Logoff(bool silent)
        {
            IsLogged = false;
        }

        /// <summary>
        /// The data source has a system vault (shared by all vaults) and may keep custom images there.
        /// </summary>
        public bool IsGlobalVaultSupported { get; set; }

        public bool IsCustomImageSupported { get; set; }

        /// <summary>
        /// Entries may show custom images: set by the data source's settings, else AllowCustomImageDefaultValue.
        /// </summary>
        public DefaultBoolean AllowCustomImage { get; set; }

        public bool AllowCustomImageDefaultValue => true;

        /// <summary>
        /// The data source holds a vault of privileged accounts.
        /// </summary>
        public bool IsPamVaultSupported { get; set; }

    

        /// <summary>
        /// The data source keeps the user's own credentials (my personal credentials, private key, privileged account);
        /// the others keep them in files on this computer.
        /// </summary>
        public virtual bool SupportMyCredentialsStoredInDatabase => false;

        public virtual Connection GetMyPersonalCredentials() => null;

        public virtual Connection GetMyPersonalPrivateKey() => null;

        public virtual void SaveMyPersonalCredentials(Connection connection)
        {
        }

        public virtual void SaveMyPersonalPrivateKey(Connection connection)
        {
        }

        public virtual void SaveMyPrivilegedAccount(Connection connection)
        {
        }

        public bool IsSQLite => DataSourceType == DataSourceType.SQLite;

        /// <summary>
        /// The data source keeps templates shared by its users.
        /// </summary>
        public virtual bool IsSharedTemplateSupported => false;


        [System.Xml.Serialization.XmlIgnore]
        public DaldevelGatewaySubDataSource DaldevelGateway { get; } = new DaldevelGatewaySubDataSource();
    }
}
