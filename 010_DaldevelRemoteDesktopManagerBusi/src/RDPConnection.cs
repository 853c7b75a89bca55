using Core;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The RDP settings of an entry: the size and colours of its screen, the gateway it goes through.
    /// </summary>
    public class RDPConnection
    {
        public int DesktopWidth { get; set; } = 1024;

        public int DesktopHeight { get; set; } = 768;

        public ScreenColor ScreenColor { get; set; } = ScreenColor.Colors32Bit;

        public string GatewayHostname { get; set; }

        public RDPGatewayProfileUsageMethod GatewayProfileUsageMethod { get; set; }

        public RDPGatewayUsageMethod GatewayUsageMethod { get; set; }

        public string GatewayUserName { get; set; }

        public string GatewayDomain { get; set; }

        public string GatewayPassword { get; set; }
    }
}
