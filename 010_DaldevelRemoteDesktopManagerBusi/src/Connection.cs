using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using Daldevel.Cryptography;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }

        /// <summary>
        /// When set, decrypting the passwords decrypts the sensitive data too (else it waits for DecryptSensitives).
        /// </summary>
        public static bool ForceResolveSensitives { get; set; }

        /// <summary>
        /// Each new entry gets a fresh ID. Clone(false, true) and ResetID replace it the same way.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The folder path of the entry ("A\\B"); for a folder, its own path.
        /// </summary>
        public string Group { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public bool OpenEmbedded { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// The ID of the item that the entry was imported or synchronized from.
        /// </summary>
        public string SynchronizedItemID { get; set; }

        /// <summary>
        /// The sub-objects start non-null, so the host fields below read them without checks.
        /// </summary>
        public CredentialsConnection Credentials { get; set; } = new CredentialsConnection();

        public DataEntryConnection DataEntry { get; set; } = new DataEntryConnection();

        public ConnectionMetaInformation MetaInformation { get; set; } = new ConnectionMetaInformation();

        public OTPConnection OTP { get; set; } = new OTPConnection();

        public WebConnection Web { get; set; } = new WebConnection();

        // The host fields are kept where the entry's type keeps them: a web site's in Web, a data entry's
        // (PasswordEchoNet) in DataEntry, any other's in Credentials.

        [XmlIgnore]
        public string HostUserName
        {
            get => this.GetHostField(w => w.UserName, d => d.WebUserName, c => c.UserName);
            set => this.SetHostField(value, (w, v) => w.UserName = v, (d, v) => d.WebUserName = v, (c, v) => c.UserName = v);
        }

        [XmlIgnore]
        public string HostDomain
        {
            get => this.GetHostField(w => w.Domain, d => d.WebDomain, c => c.Domain);
            set => this.SetHostField(value, (w, v) => w.Domain = v, (d, v) => d.WebDomain = v, (c, v) => c.Domain = v);
        }

        [XmlIgnore]
        public string HostPassword
        {
            get => this.GetHostField(w => w.Password, d => d.WebPassword, c => c.Password);
            set => this.SetHostField(value, (w, v) => w.Password = v, (d, v) => d.WebPassword = v, (c, v) => c.Password = v);
        }

        private string GetHostField(Func<WebConnection, string> web, Func<DataEntryConnection, string> dataEntry, Func<CredentialsConnection, string> credentials)
        {
            // The type decides where the value lives. Changing ConnectionType after writing a host
            // field sends reads elsewhere, and the earlier value stays where it was written.
            return this.ConnectionType switch { ConnectionType.Web => web(this.Web), ConnectionType.PasswordEchoNet => dataEntry(this.DataEntry), _ => credentials(this.Credentials) };
        }

        private void SetHostField(string value, Action<WebConnection, string> web, Action<DataEntryConnection, string> dataEntry, Action<CredentialsConnection, string> credentials)
        {
            switch (this.ConnectionType)
            {
                case ConnectionType.Web: web(this.Web, value); break;
                case ConnectionType.PasswordEchoNet: dataEntry(this.DataEntry, value); break;
                default: credentials(this.Credentials, value); break;
            }
        }

        /// <summary>
        /// The address the entry opens: a data entry's is in DataEntry, any other's in Web.
        /// </summary>
        [XmlIgnore]
        public string WebBrowserUrl
        {
            // A ConnectionType.Web entry also uses Web.Url. Only PasswordEchoNet keeps its address
            // apart.
            get => this.ConnectionType == ConnectionType.PasswordEchoNet ? this.DataEntry.Url : this.Web.Url;
            set
            {
                if (this.ConnectionType == ConnectionType.PasswordEchoNet)
                {
                    this.DataEntry.Url = value;
                }
                else
                {
                    this.Web.Url = value;
                }
            }
        }

        [XmlIgnore]
        public string HostUrl
        {
            // This reads and writes the same field as WebBrowserUrl.
            get => this.WebBrowserUrl;
            set => this.WebBrowserUrl = value;
        }

        /// <summary>
        /// A copy of the entry: a shallow one shares the sub-objects (credentials, web...), a deep one has its own;
        /// a renewed deep copy has a new ID (a shallow copy shares the entry's parts, so it stays the same entry).
        /// </summary>
        public Connection Clone(bool shallow, bool renew = false)
        {
            // The deep copy is a serialize-and-read-back round trip, so it holds only what
            // SerializationManager writes.
            var clone = shallow ? (Connection)this.MemberwiseClone() : (Connection)SerializationManager.LoadObjectFromBytes(SerializationManager.SaveObjectToBytes(this), typeof(Connection));
            // A shallow copy keeps the ID even when renew is asked.
            if (renew && !shallow)
            {
                clone.ID = Guid.NewGuid();
            }

            return clone;
        }

        /// <summary>
        /// "A\\B\\C" gives "A\\B". A null Group, or one without a backslash, gives "".
        /// </summary>
        public string ParentGroupName => Group?.Contains('\\') == true ? Group.Substring(0, Group.LastIndexOf('\\')) : string.Empty;

        public string RepositoryID { get; set; }

        /// <summary>The entry's passwords encrypted under the entry's password key (Base64); null when in clear.</summary>
        public string EncryptedPasswords { get; set; }

        /// <summary>The entry's sensitive data encrypted under the entry's sensitive key (Base64); null when in clear.</summary>
        public string EncryptedSensitives { get; set; }

        public ConnectionSecurity Security { get; set; } = new ConnectionSecurity();

        public ConnectionHub Hub { get; set; } = new ConnectionHub();

        public ConnectionPAM PAM { get; set; } = new ConnectionPAM();

        public ConnectionPAMProvider PAMProvider { get; set; } = new ConnectionPAMProvider();

        public void EncryptPasswords(byte[] key)
        {
            // Only a null password is skipped. An empty one is encrypted.
            if (HostPassword == null)
                return;

            // The clear value is dropped only after encryption succeeds, so a failure leaves it in
            // place.
            EncryptedPasswords = Managed.EncryptWithKeyAsBase64String(HostPassword, key);
            HostPassword = null;
        }

        public void DecryptPasswords(byte[] passwordKey, byte[] sensitiveKey)
        {
            // A wrong key throws before EncryptedPasswords is cleared, so the entry stays
            // encrypted.
            if (IsAnyPasswordEncrypted())
            {
                HostPassword = Managed.DecryptWithKeyAsUtf8String(EncryptedPasswords, passwordKey);
                EncryptedPasswords = null;
            }

            // Without the flag, the caller must call DecryptSensitives itself.
            if (ForceResolveSensitives)
                DecryptSensitives(sensitiveKey);
        }

        public void EncryptSensitives(byte[] key)
        {
            // Only a hidden custom field 1 with a value is encrypted. A visible field stays in
            // clear.
            if (!MetaInformation.CustomField1Hidden || MetaInformation.CustomField1Value == null)
                return;

            EncryptedSensitives = Managed.EncryptWithKeyAsBase64String(MetaInformation.CustomField1Value, key);
            MetaInformation.CustomField1Value = null;
        }

        public void DecryptSensitives(byte[] key)
        {
            // This does not check CustomField1Hidden. Any encrypted value is restored into the
            // field.
            if (!IsAnySensitiveEncrypted())
                return;

            MetaInformation.CustomField1Value = Managed.DecryptWithKeyAsUtf8String(EncryptedSensitives, key);
            EncryptedSensitives = null;
        }

        public bool IsAnyPasswordEncrypted()
        {
            // The state is tracked by null only: a non-null EncryptedPasswords means encrypted.
            return EncryptedPasswords != null;
        }

        public bool IsAnySensitiveEncrypted()
        {
            return EncryptedSensitives != null;
        }

        /// <summary>
        /// The PAM settings that name the account lifecycle policy of the entry.
        /// </summary>
        public ConnectionPAM GetPamAccountLifecyclePolicy()
        {
            return PAM;
        }

        /// <summary>
        /// The name with its variables expanded.
        /// </summary>
        public string GetNameExpanded(ConnectionEngine engine)
        {
            return RemoteDesktopManager.Managers.VariableManager.ExpandVariables(engine, Name);
        }

        public string ConnectionSubType { get; set; }

        public string Host { get; set; }

        public PowerShellConnection PowerShell { get; set; } = new PowerShellConnection();

        [System.Xml.Serialization.XmlIgnore]
        public TempConnectionData TempConnectionData { get; set; } = new TempConnectionData();

        public ToolConnection Tools { get; set; } = new ToolConnection();

        public GroupDetails GroupDetails { get; set; } = new GroupDetails();

        public DocumentConnection Document { get; set; } = new DocumentConnection();

        [System.Xml.Serialization.XmlIgnore]
        public OfflineEmbeddedDataInfo OfflineEmbeddedDataInfo { get; set; }

        public SyncConnection Sync { get; set; } = new SyncConnection();

        /// <summary>
        /// Other hosts of the entry, separated by semicolons.
        /// </summary>
        public string AlternateHosts { get; set; }

        public VMRCConnection VMRC { get; set; } = new VMRCConnection();

        /// <summary>
        /// The ID of the synchronizer entry that made the entry; empty for an entry made by hand.
        /// </summary>
        public string CreationSource { get; set; }

        public string Status { get; set; }

        public string StatusMessage { get; set; }

        [XmlIgnore]
        public OfflineAction OfflineAction { get; set; }

        public string CredentialRepositoryID { get; set; }

        public string CredentialConnectionID { get; set; }

        public string CredentialConnectionGroup { get; set; }

        public string CredentialDynamicDescription { get; set; }

        public string CredentialDynamicValue { get; set; }

        public string CredentialPrivateVaultSearchString { get; set; }

        /// <summary>
        /// The ID of the entry that holds this one as a sub-entry.
        /// </summary>
        public string ParentID { get; set; }

        /// <summary>
        /// The entries that this one holds inside itself (the legacy form of sub-entries).
        /// </summary>
        public List<Connection> Children { get; set; } = new List<Connection>();

        [XmlIgnore]
        public string IDString => this.ID.ToString();

        /// <summary>
        /// The entry's folder paths (Group holds them separated by semicolons).
        /// </summary>
        [XmlIgnore]
        public string[] Groups => (this.Group ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);

        [XmlIgnore]
        public string GroupMain { get => this.Group ?? string.Empty; set => this.Group = value; }

        [XmlIgnore]
        public bool IsSubConnection => !string.IsNullOrEmpty(this.ParentID);

        /// <summary>
        /// ParentLegacy is set outside this class. RemoveChildLegacy clears it.
        /// </summary>
        [XmlIgnore]
        public bool IsChildLegacy => this.TempConnectionData.ParentLegacy != null;

        public void RemoveChildLegacy(Connection child)
        {
            // Only the legacy back-link is cleared. A ParentID set by AddChild stays.
            this.Children.Remove(child);
            child.TempConnectionData.ParentLegacy = null;
        }

        /// <summary>
        /// The private key that the entry signs in with, if it has its own.
        /// </summary>
        public DataPrivateKey PrivateKey { get; set; }

        public int HostPort { get; set; }

        /// <summary>
        /// The fixed credential choices ("my personal credentials", "none", "inherited"...), that name no entry.
        /// </summary>
        private static readonly HashSet<string> staticCredentialIDs = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA", "9F3C3BCF-068A-4927-B996-CA52154CAE3B", "245A4245-48E7-4DF5-9C4C-11861D8E1F81",
            "B87B29D9-9239-4D7B-86D8-9B53DCD3BA9F", "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF", "E2CC9029-CA3A-4308-BA54-16D5029BC8ED",
            "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC", "56EDBCA3-E76A-457B-8F6A-6B78F3D084CE", "0BCD4B51-1E29-4FCF-9B01-15684E1FA033",
            "96F36952-FA6D-42DF-BB25-3316A9CD9498"
        };

        public ConnectionDisplayMode DisplayMode { get; set; }

        public string HostConnectionID { get; set; }

        public HostSourceMode HostSourceMode { get; set; }

        public string PersonalConnectionID { get; set; }

        public bool PromptCredentials { get; set; }

        public int SubMode { get; set; }

        public TerminalConnection Terminal { get; set; } = new TerminalConnection();

        public VPNConnection VPN { get; set; } = new VPNConnection();

        /// <summary>
        /// A null ID is never a fixed choice.
        /// </summary>
        public static bool IsStaticCredentialID(string credentialConnectionID) => credentialConnectionID != null && staticCredentialIDs.Contains(credentialConnectionID);

        /// <summary>
        /// This is always a deep copy that keeps the entry's ID.
        /// </summary>
        public Connection Copy(RemoteDesktopManager.ConnectionEngine engine) => Clone(false);

        /// <summary>
        /// The entry's ID; its other forms (with the vault, the data source) do not apply to these entries.
        /// </summary>
        public string GetConnectionID(bool withRepository, bool withDataSource, bool forShortcut) => ID.ToString();

        public bool IsGroupType() => ConnectionType == ConnectionType.Group;

        public bool IsPamProviderType() => ConnectionType == ConnectionType.PamProvider;

        public bool IsPamScriptConfigurationType() => ConnectionType == ConnectionType.PamScriptConfiguration;

        public bool IsPamType() => ConnectionType == ConnectionType.PamProfile;

        public bool IsRootType() => ConnectionType == ConnectionType.DataSourceRoot;

        public ConnectionEvents Events { get; set; } = new ConnectionEvents();

        public ProxyTunnelConnection ProxyTunnel { get; set; } = new ProxyTunnelConnection();

        public ScriptConnection Script { get; set; } = new ScriptConnection();

        public string GetConnectionID() => GetConnectionID(false, false, false);

        public WebBrowserApplication WebBrowserApplication { get; set; }

        /// <summary>
        /// The entry is in the global vault (shared by the data source's vaults).
        /// </summary>
        [XmlIgnore]
        public bool IsGlobal { get; set; }

        /// <summary>
        /// The entry is in the user's private vault.
        /// </summary>
        [XmlIgnore]
        public bool IsPrivate { get; set; }

        /// <summary>
        /// A mark that the app puts on an entry while it works on it (not saved).
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// The order of a folder among its sibling folders: the higher first.
        /// </summary>
        public int SortPriority { get; set; }

        /// <summary>
        /// Makes a folder path the entry's main folder (the entries here have one folder, so it becomes its folder).
        /// </summary>
        public void ResetGroupMain(string group)
        {
            this.Group = group;
        }

        /// <summary>
        /// The paths of a folder and of each folder above it, the top one first ("A", "A\B", "A\B\C").
        /// </summary>
        public static string[] SplitGroup(string group)
        {
            string[] folders = RemoteDesktopManager.Managers.GroupConnectionManager.SplitGroup(group, true);
            // Item i joins the first i + 1 folder names with backslashes, so a path of three
            // folders gives three paths.
            return folders.Select((_, i) => string.Join("\\", folders.Take(i + 1))).ToArray();
        }

        public AddOnConnection AddOn { get; set; } = new AddOnConnection();

        /// <summary>
        /// The entry's name with the path of its folder.
        /// </summary>
        public string GetNameFull(ConnectionEngine engine) => string.IsNullOrEmpty(Group) ? Name : Group + "\\" + Name;

        /// <summary>
        /// How to check that the entry's host is online: its host and port, by the options' method, one packet.
        /// </summary>
        public IsOnlineParameter ToIsOnlineParameter(RemoteDesktopManager.ConnectionEngine engine)
        {
            // A single packet is sent. HostPort is 0 when the host was set without a port.
            return new IsOnlineParameter { Host = this.Host, Port = this.HostPort, Method = RemoteDesktopManager.Managers.OptionManager.Options.PingConnectionMethod, PacketCount = 1 };
        }

        public PuttyConnection Putty { get; set; } = new PuttyConnection();

        public IntelAMTConnection Intel { get; set; } = new IntelAMTConnection();

        public RiskyEvents RiskyEvents { get; set; }

        /// <summary>
        /// Whether $PASSWORD$ may be typed into this entry's session.
        /// </summary>
        public bool AllowPasswordVariable { get; set; }

        public string GetNameFormatted(RemoteDesktopManager.ConnectionEngine engine) => GetNameFull(engine);

        /// <summary>
        /// The entry's own image (PNG, JPEG... or SVG bytes), with its MD5; an entry of the system vault's images keeps
        /// its image in CustomImage.
        /// </summary>
        public byte[] Image { get; set; }

        public string ImageMD5 { get; set; }

        /// <summary>
        /// The name of an icon of the app (a color name in brackets for the kind's own icon in that color) or of a
        /// custom image.
        /// </summary>
        public string ImageName { get; set; }

        /// <summary>
        /// The ID of the system vault's image that the entry shows.
        /// </summary>
        public string CustomImageID { get; set; }

        public ConnectionCustomImage CustomImage { get; set; } = new ConnectionCustomImage();

        /// <summary>
        /// An empty array counts as no image.
        /// </summary>
        public bool HasImage => Image != null && Image.Length > 0;

        public bool HasLinkedImage => !string.IsNullOrEmpty(CustomImageID);

    

        /// <summary>
        /// The host with its port ("host:port" when the entry has one, "[IPv6]:port"); setting it splits a numeric port off
        /// a host with one colon or a bracketed address.
        /// </summary>
        [XmlIgnore]
        public string HostFull
        {
            // Brackets are added only with a port, so an IPv6 host without one stays bare: "::1"
            // with port 22 gives "[::1]:22", and with port 0 gives "::1".
            get => (HostPort > 0 && Host?.Contains(':') == true ? "[" + Host + "]" : Host).AddPortToHost(HostPort) ?? string.Empty;
            set
            {
                // A port is split off only when the last colon is the only one or follows ']', and
                // the rest parses as a number. "srv:3389" gives ("srv", 3389), "fe80::1" stays
                // whole with port 0, and null gives (null, 0).
                int index = value?.LastIndexOf(':') ?? -1;
                (Host, HostPort) = index > 0 && (value.IndexOf(':') == index || value[index - 1] == ']') && int.TryParse(value.Substring(index + 1), out int port) ? (value.Substring(0, index), port) : (value, 0);
                // "[fe80::1]:22" leaves "[fe80::1]" before this trim, so the stored host is
                // "fe80::1".
                Host = Host?.Trim('[', ']');
            }
        }

        public ConnectionTemplate Template { get; set; } = new ConnectionTemplate();

        public string TemplateName { get; set; }

        public Connection[] TemplateGroup { get; set; }

        public bool SharedTemplate { get; set; }

        /// <summary>
        /// The ID of the template that the entry was made from.
        /// </summary>
        public string TemplateSourceID { get; set; }

        [XmlIgnore]
        public bool IsTemplate => LocalTemplate || SharedTemplate;

        [XmlIgnore]
        public bool IsTemplateGroup => ConnectionType == ConnectionType.TemplateGroup;

        public static void ResetID(Connection connection) => connection.ID = Guid.NewGuid();

        public Connection Copy() => Copy(null);

        public FtpConnection Ftp { get; set; } = new FtpConnection();

        public ScpConnection Scp { get; set; } = new ScpConnection();

        public WebDavConnection WebDav { get; set; } = new WebDavConnection();

        public string PrivateKeyConnectionID { get; set; }

        public string PrivateKeyDynamicDescription { get; set; }

        public string PrivateKeyDynamicValue { get; set; }

        public string PrivateKeySearchString { get; set; }

        public string DescriptionRtf { get; set; }

        public string DescriptionUrl { get; set; }

        /// <summary>
        /// The port the entry takes from its template, as written (variables allowed).
        /// </summary>
        public string CustomPort { get; set; }

        public string CredentialConnectionSavedPath { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreationDateTime { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? UpdateDateTime { get; set; }

        public int AlternateHostMode { get; set; }

        /// <summary>
        /// The entry is of the mask's kind (and sub-kind when the mask names one); no mask matches all.
        /// </summary>
        public bool IsTypeMatch(Connection mask) => mask == null || (mask.ConnectionType == ConnectionType && (string.IsNullOrEmpty(mask.ConnectionSubType) || mask.ConnectionSubType == ConnectionSubType));

        /// <summary>
        /// The history is set to an empty array, not to null.
        /// </summary>
        public void ClearPasswordHistory() => MetaInformation.PasswordHistory = Array.Empty<PasswordHistory>();

        public void AddChild(Connection child)
        {
            // ParentID holds the ID in Guid's default string form, which makes IsSubConnection
            // true for the child.
            child.ParentID = IDString;
            Children.Add(child);
        }


        /// <summary>
        /// A template that quick connect makes for a kind of session (not saved).
        /// </summary>
        [XmlIgnore]
        public bool QuickConnectTemplate { get; set; }


        /// <summary>
        /// The host with its port, as the quick connect and the command line give it (a web entry's address).
        /// </summary>
        [XmlIgnore]
        public string HostWithPort
        {
            // Only ConnectionType.WebBrowser uses the address. Every other type goes through
            // HostFull's host:port parsing.
            get => ConnectionType == ConnectionType.WebBrowser ? WebBrowserUrl : HostFull;
            set
            {
                if (ConnectionType == ConnectionType.WebBrowser)
                {
                    WebBrowserUrl = value;
                }
                else
                {
                    HostFull = value;
                }
            }
        }

        public RDPConnection RDP { get; set; } = new RDPConnection();

        /// <summary>
        /// The title of the session's tab, in place of the entry's name.
        /// </summary>
        public string TabTitle { get; set; }

        /// <summary>
        /// Gives the entry a new password; true once set.
        /// </summary>
        public bool SetPassword(string password)
        {
            // An encrypted password already held stays in EncryptedPasswords. DecryptPasswords
            // would then overwrite this one.
            HostPassword = password;
            return true;
        }

        public DescriptionMode DescriptionMode { get; set; }

        /// <summary>
        /// The name of the entry's icon: its kind's.
        /// </summary>
        public string GetSvgName(ConnectionEngine engine) => RemoteDesktopManager.Managers.ImageManager.GetDefaultSvgName(engine, this);

        /// <summary>
        /// The entry belongs to another vault than the one open.
        /// </summary>
        public bool IsExternalRepository => !string.IsNullOrEmpty(RepositoryID) && RepositoryID != (RemoteDesktopManager.Managers.EngineCurrencyManager.CurrentEngine?.RepositoryID ?? string.Empty);

        /// <summary>
        /// The address of the description's web page, the entry's values written in place of its variables.
        /// </summary>
        public string GetDescriptionUrlFormatted(ConnectionEngine engine)
        {
            return RemoteDesktopManager.Managers.VariableManager.ReplaceVariables(engine, DescriptionUrl, this, RemoteDesktopManager.Managers.VariableManager.VariableContext.Macro, false, true);
        }
    }
}
