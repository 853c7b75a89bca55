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
    }
}
