namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public System.Guid ID { get; set; } = System.Guid.NewGuid();

        public ConnectionMetaInformation MetaInformation { get; set; } = new ConnectionMetaInformation();

        public string Name { get; set; }

        /// <summary>
        /// The name with its variables expanded.
        /// </summary>
        public string GetNameExpanded(Managers.ConnectionEngine engine)
        {
            return Managers.VariableManager.ExpandVariables(engine, Name);
        }

        public string ConnectionSubType { get; set; }

        public string Host { get; set; }

        public string HostDomain { get; set; }

        public string HostPassword { get; set; }

        public string HostUserName { get; set; }

        public PowerShellConnection PowerShell { get; set; } = new PowerShellConnection();

        [System.Xml.Serialization.XmlIgnore]
        public TempConnectionData TempConnectionData { get; set; } = new TempConnectionData();

        public ToolConnection Tools { get; set; } = new ToolConnection();

        public CredentialsConnection Credentials { get; set; } = new CredentialsConnection();

        public GroupDetails GroupDetails { get; set; } = new GroupDetails();

        public DocumentConnection Document { get; set; } = new DocumentConnection();

        [System.Xml.Serialization.XmlIgnore]
        public OfflineEmbeddedDataInfo OfflineEmbeddedDataInfo { get; set; }

        public ConnectionSecurity Security { get; set; } = new ConnectionSecurity();
    }
}
