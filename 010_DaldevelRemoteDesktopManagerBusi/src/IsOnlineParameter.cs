namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How to check that a host is online: ping it, reach a port of it, or ask a web page of it.
    /// </summary>
    public class IsOnlineParameter
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public PingConnectionMethod Method { get; set; }

        /// <summary>
        /// How many pings are sent before the host is deemed offline.
        /// </summary>
        public int PacketCount { get; set; }

        /// <summary>
        /// Seconds to wait for the web page (HTTPRequest); 0 waits for the options' ping timeout.
        /// </summary>
        public int CheckHTTPCodeTimeout { get; set; }

        /// <summary>
        /// The HTTP status codes that mean online, separated by commas; empty: any success code.
        /// </summary>
        public string CheckHTTPCodeCustomStatus { get; set; }
    }
}
