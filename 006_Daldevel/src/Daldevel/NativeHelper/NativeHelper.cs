using System.Net;
using System.Net.Sockets;

namespace Daldevel.NativeHelper
{
    /// <summary>
    /// Calls into the host system.
    /// </summary>
    public static class NativeHelper
    {
        /// <summary>
        /// Whether a TCP port of the host can be listened on (no program holds it).
        /// </summary>
        public static bool IsPortAvailable(int port, string host)
        {
            var address = host == "localhost" ? IPAddress.Loopback : IPAddress.Parse(host);

            try
            {
                var listener = new TcpListener(address, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
