namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The one-time password settings read from an entry.
    /// </summary>
    public class OTPInfo
    {
        public string Key { get; set; }
    }
}
