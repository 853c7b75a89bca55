namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry has overrides of its user.
    /// </summary>
    public enum ConnectionSettingOverrideMode
    {
        None,
        User
    }
}
