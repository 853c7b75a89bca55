namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the entry editor lets the user change.
    /// </summary>
    public enum ConnectionEditMode
    {
        All,
        EditCredentials
    }
}
