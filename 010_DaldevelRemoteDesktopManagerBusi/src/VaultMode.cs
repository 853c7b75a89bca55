namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether a data source shows a vault of another data source (its parent) rather than its own.
    /// </summary>
    public enum VaultMode
    {
        Off,
        On
    }
}
