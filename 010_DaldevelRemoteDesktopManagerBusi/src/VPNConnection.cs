namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VPN that an entry opens before its session.
    /// </summary>
    public class VPNConnection
    {
        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }
    

        public VPNConnection Clone() => (VPNConnection)MemberwiseClone();


        public bool Enabled { get; set; }

        public VPNMode Mode { get; set; }

        public string DaldevelGatewayID { get; set; }

        /// <summary>
        /// The access token of the gateway for this session (not saved).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DaldevelGatewayToken GatewayToken { get; set; }
}
}
