namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A one-time password made from an entry's key.
    /// </summary>
    public class OtpResult
    {
        public string Code { get; set; }

        public OTPResultStatus Status { get; set; }
    }
}
