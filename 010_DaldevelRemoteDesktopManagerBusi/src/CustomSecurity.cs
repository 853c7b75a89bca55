namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The security settings that an administrator gives a user (kept as XML in the user's security).
    /// </summary>
    public class CustomSecurity
    {
        public OfflineMode OfflineMode { get; set; }
    }
}
