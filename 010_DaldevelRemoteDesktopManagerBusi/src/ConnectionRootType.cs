namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The root kind of an entry that is not a session.
    /// </summary>
    public enum ConnectionRootType
    {
        None,
        Credential,
        SessionTool
    }
}
