namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The number of digits of a one-time password.
    /// </summary>
    public enum OTPCodeSize
    {
        Six,
        Seven,
        Eight
    }
}
