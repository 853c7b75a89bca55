namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an entry's host comes from: the entry itself, or the host entry it names.
    /// </summary>
    public enum HostSourceMode
    {
        DirectConnection,
        HostEntry
    }
}
