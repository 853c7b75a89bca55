namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of proxy a VPN entry's tunnel offers.
    /// </summary>
    public enum ProxyTunnelType
    {
        Http,
        Socks,
        Socks4,
        Socks5,
        Socks5h
    }
}
