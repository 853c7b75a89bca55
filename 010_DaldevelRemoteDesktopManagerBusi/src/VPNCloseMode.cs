namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether the VPN that an entry opened closes with it, or after asking.
    /// </summary>
    public enum VPNCloseMode
    {
        CloseWithApp,
        CloseWithAppQuestion
    }
}
