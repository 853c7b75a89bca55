namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an OpenVPN Connect profile comes from: a file, or the text kept in the entry.
    /// </summary>
    public enum OpenVPNConnectProfileType
    {
        Path,

        List
    }
}
