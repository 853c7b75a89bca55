namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A shell to the entry's host, or one of SecureCRT's saved sessions.
    /// </summary>
    public enum SecureCRTConnectMode
    {
        Shell,

        Session
    }
}
