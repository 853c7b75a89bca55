namespace Daldevel.Protocols
{
    /// <summary>
    /// Settings shared by the app's protocol clients.
    /// </summary>
    public static class DaldevelProtocols
    {
        /// <summary>
        /// The file that keeps the servers' certificates that the user trusted, by host.
        /// </summary>
        public static string SslCertificateKnownHostsPath { get; set; }
    }
}
