namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a synchronizer entry synchronizes with.
    /// </summary>
    public enum SyncConnectionType
    {
        ActiveDirectory,
        Bitwarden,
        EC2,
        CSV,
        VMware,
        OKTA
    }
}
