namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The hash that makes a one-time password.
    /// </summary>
    public enum OTPHashAlgorithm
    {
        SHA1,
        SHA256,
        SHA512
    }
}
