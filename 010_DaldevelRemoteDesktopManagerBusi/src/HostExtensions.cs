namespace Daldevel.RemoteDesktopManager.Business
{
    public static class HostExtensions
    {
        /// <summary>
        /// "host:port" for a port that is set; the host alone otherwise.
        /// </summary>
        public static string AddPortToHost(this string host, int port)
        {
            return port > 0 ? host + ":" + port : host;
        }
    }
}
