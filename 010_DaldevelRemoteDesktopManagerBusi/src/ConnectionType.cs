namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of an entry.
    /// </summary>
    public enum ConnectionType
    {
        Contact,
        Skype,
        MacroTool,
        Credential,
        Group,
        Document
    }
}
