namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The RDP settings of an entry: the gateway it goes through.
    /// </summary>
    public class RDPConnection
    {
        public string GatewayHostname { get; set; }

        public RDPGatewayProfileUsageMethod GatewayProfileUsageMethod { get; set; }

        public RDPGatewayUsageMethod GatewayUsageMethod { get; set; }

        public string GatewayUserName { get; set; }

        public string GatewayDomain { get; set; }

        public string GatewayPassword { get; set; }
    }
}
