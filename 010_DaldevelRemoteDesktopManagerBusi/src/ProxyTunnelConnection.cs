namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The proxy that a VPN entry's tunnel offers to the entries that go through it.
    /// </summary>
    public class ProxyTunnelConnection
    {
        public string Password { get; set; }

        public string ProxyHost { get; set; }

        public int ProxyPort { get; set; }

        public ProxyTunnelType ProxyType { get; set; }

        public string Username { get; set; }
    }
}
