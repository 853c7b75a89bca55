namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The source a synchronizer entry reads its entries from.
    /// </summary>
    public enum SyncConnectionType
    {
        CSV,
        Bitwarden,
        VMware,
        OKTA,
        ActiveDirectory,
        EC2
    }
}
