using System.Net.Sockets;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One knock of a port-knocking sequence: a port, its place in the sequence and its protocol.
    /// </summary>
    public class PortKnock
    {
        public int Port { get; set; }

        public int SortPriority { get; set; }

        public PortKnockProtocol Protocol { get; set; }

        public ProtocolType ToSocketProtocolType() => Protocol == PortKnockProtocol.UDP ? ProtocolType.Udp : ProtocolType.Tcp;
    }
}
