namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of proxy the browser goes through.
    /// </summary>
    public enum ChromeProxyType
    {
        Proxy_Port,
        Proxy_SOCKS,
        Proxy_SOCKS4,
        Proxy_SOCKS5,
        Proxy_SOCKS5H
    }
}
