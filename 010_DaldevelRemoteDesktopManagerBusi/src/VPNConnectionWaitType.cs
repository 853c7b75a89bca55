namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether the session waits, after its VPN opened, for the entry's fixed time.
    /// </summary>
    public enum VPNConnectionWaitType
    {
        None,

        Fixed,

        All
    }
}
