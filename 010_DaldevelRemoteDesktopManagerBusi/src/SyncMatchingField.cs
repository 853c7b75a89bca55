namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether a synchronizer matches the entries it makes with the existing ones on a field.
    /// </summary>
    public enum SyncMatchingField
    {
        None,
        No = None,
        Yes
    }
}
