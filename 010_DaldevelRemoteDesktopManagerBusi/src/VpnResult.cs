namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A VPN that an opener opened (or found ready) for an entry: what closes it again, and the port the session uses.
    /// </summary>
    public class VpnResult
    {
        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }

        public int DynamicPort { get; set; } = -1;

        public DefaultBoolean ForceLocalhost { get; set; }

        public string Name { get; set; }

        public bool Opened { get; set; }

        /// <summary>
        /// The entry whose session the VPN was opened for.
        /// </summary>
        public Connection Owner { get; set; }

        /// <summary>
        /// Ready: the VPN was open before; nothing is logged, waited for or closed on its account.
        /// </summary>
        public bool Ready { get; set; }

        /// <summary>
        /// The entry that holds the VPN's settings.
        /// </summary>
        public Connection VPNConnection { get; set; }

        public string VPNProfileName { get; set; }
    }
}
