namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A field that an import or a synchronization fills.
    /// </summary>
    public enum SyncFieldName
    {
        Name,
        UserName,
        Password,
        Notes,
        Url
    }
}
