using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Knocks on a host's ports in order (a TCP connection attempt or an empty UDP datagram each), so that its firewall opens.
    /// </summary>
    public static class PortKnockManager
    {
        public class KnockInfo
        {
            public KnockInfo(string host, (int Port, ProtocolType Protocol)[] knocks, int interval = 0)
            {
                Host = host;
                Knocks = knocks;
                Interval = interval;
            }

            public string Host { get; }

            public (int Port, ProtocolType Protocol)[] Knocks { get; }

            /// <summary>
            /// Milliseconds between knocks.
            /// </summary>
            public int Interval { get; }
        }

        /// <summary>
        /// Knocks the entry's ports in their order, by the sequence's protocol.
        /// </summary>
        public static void Knock(PortKnockInfo info)
        {
            var protocol = info.Protocol == PortKnockProtocol.UDP ? ProtocolType.Udp : ProtocolType.Tcp;
            Knock(new KnockInfo(info.Host, info.Knocks.OrderBy(k => k.SortPriority).Select(k => (k.Port, protocol)).ToArray(), info.Interval));
        }

        public static void Knock(KnockInfo info)
        {
            for (int i = 0; i < info.Knocks.Length; i++)
            {
                if (i > 0)
                    Thread.Sleep(info.Interval);

                var (port, protocol) = info.Knocks[i];
                try
                {
                    if (protocol == ProtocolType.Udp)
                    {
                        using var client = new UdpClient();
                        client.Send(new byte[0], 0, info.Host, port);
                    }
                    else
                    {
                        using var client = new TcpClient();
                        client.ConnectAsync(info.Host, port).Wait(200);
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogDebug(e);
                }
            }
        }
    }
}
