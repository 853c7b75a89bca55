namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A one-time code made for an entry, or why none was made.
    /// </summary>
    public class OtpResult(OTPResultStatus status, string code)
    {
        public OTPResultStatus Status => status;

        public string Code => code;
    }
}
