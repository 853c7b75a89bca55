/*
 * The kinds of second factor; TwoFactorInfo treats None as not configured.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum TwoFactorAuthenticationType
    {
        None,
        GoogleAuthenticator,
        Yubikey,
        Duo
    }
}
