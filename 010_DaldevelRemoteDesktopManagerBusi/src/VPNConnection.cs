namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VPN that an entry opens before its session.
    /// </summary>
    public class VPNConnection
    {
        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }

        /// <summary>
        /// The settings of an add-on VPN, as XML.
        /// </summary>
        public AddOnConnection AddOn { get; set; } = new AddOnConnection();

        public string CheckHTTPCodeCustomStatus { get; set; }

        public int CheckHTTPCodeTimeout { get; set; }

        /// <summary>
        /// Minutes after which the open VPN is offered to be closed (0: never).
        /// </summary>
        public int CloseConnectionAfterTime { get; set; }

        public string[] DaldevelGatewayAlternateIDs { get; set; } = new string[0];

        public string DaldevelGatewayID { get; set; }

        public bool DaldevelGatewayPromptAlternateList { get; set; }

        public string ExistingGatewayID { get; set; }

        public string ExistingSessionID { get; set; }

        /// <summary>
        /// Seconds waited after the VPN opened (-1: the options' time).
        /// </summary>
        public int ExistingSessionWaitTime { get; set; } = -1;

        public DefaultBoolean ForceLocalhostWithDynamicPort { get; set; }

        public bool GoOfflineOnConnect { get; set; }

        public bool GoOnlineOnDisconnect { get; set; }

        public int GoOnlineOnDisconnectDelay { get; set; }

        public VPNMode Mode { get; set; }

        /// <summary>
        /// The VPN's name in its application (Tunnelblick's configuration, the Mac's VPN service).
        /// </summary>
        public string Name { get; set; }

        public string Password { get; set; }

        public string PingCustomHost { get; set; }

        public int PingCustomPort { get; set; }

        public string PrivateVaultSearchString { get; set; }

        public bool UseDynamicPort { get; set; }

        public string UserName { get; set; }

        public VPNConnectionWaitType VPNConnectionWaitType { get; set; }

        public string VPNCredentialConnectionID { get; set; }

        public string VPNCredentialRepositoryID { get; set; }

        /// <summary>
        /// Entries that share a group name share one open VPN: it closes with the last of them.
        /// </summary>
        public string VPNGroupName { get; set; }

        public string VPNLinkMacID { get; set; }

        public string VPNLinkWindowsID { get; set; }

        public string WaitVPNCustomMessage { get; set; }

        public VPNConnection Clone()
        {
            var clone = (VPNConnection)MemberwiseClone();
            clone.AddOn = new AddOnConnection { Host = AddOn.Host, Password = AddOn.Password, Properties = AddOn.Properties };
            return clone;
        }

        public VPNCloseMode CloseMode { get; set; }

        public string VPNName { get; set; }


        public bool Enabled { get; set; }

        /// <summary>
        /// The access token of the gateway for this session (not saved).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DaldevelGatewayToken GatewayToken { get; set; }
    }
}
