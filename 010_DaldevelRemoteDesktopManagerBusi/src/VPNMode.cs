namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an entry's VPN is used: the entry's own VPN, or only the Daldevel Gateway.
    /// </summary>
    public enum VPNMode
    {
        Default,
        DaldevelGatewayOnly
    }
}
