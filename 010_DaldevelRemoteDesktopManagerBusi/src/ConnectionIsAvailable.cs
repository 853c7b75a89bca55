namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry's host answered: unknown when the entry names no host.
    /// </summary>
    public enum ConnectionIsAvailable
    {
        Unknown,
        Online,
        Offline
    }
}
