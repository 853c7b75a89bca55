/*
 * Holds per-server values as settable properties; ports and counts are ints and stay 0 when unset.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One server of an OpenVPN configuration (a "remote" or a &lt;connection&gt; block) and how it is reached.
    /// </summary>
    public class OpenVPNConnection
    {
        /// <summary>
        /// Leaves Host and Proto null and all numbers 0, for callers that fill the properties one
        /// by one.
        /// </summary>
        public OpenVPNConnection()
        {
        }

        /// <summary>
        /// Sets only the host and port; for example ("vpn", 1194) leaves Proto null and every retry
        /// and proxy value at its default.
        /// </summary>
        public OpenVPNConnection(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Proto { get; set; }

        public int LPort { get; set; }

        public int ConnectRetry { get; set; }

        public int ConnectRetryMax { get; set; }

        public string HttpProxyHost { get; set; }

        public int HttpProxyHostPort { get; set; }

        public int HttpProxyTimeout { get; set; }

        public bool HttpProxyRetry { get; set; }

        public string SocksProxyHost { get; set; }

        public int SocksProxyHostPort { get; set; }

        public bool SocksProxyRetry { get; set; }

        public bool NoBind { get; set; }

        public bool AllowFloat { get; set; }
    }
}
