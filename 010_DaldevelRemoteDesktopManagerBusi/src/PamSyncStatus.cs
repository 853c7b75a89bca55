namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether a privileged account's password in the vault is the one its provider holds.
    /// </summary>
    public enum PamSyncStatus
    {
        Unknown,
        InSync,
        OutOfSync
    }
}
