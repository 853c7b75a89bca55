namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The proxy tunnel settings of an entry (a folder passes them on with its VPN).
    /// </summary>
    public class ProxyTunnelConnection
    {
        public ProxyTunnelConnection Clone()
        {
            return (ProxyTunnelConnection)MemberwiseClone();
        }
    }
}
