namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Checks a user's system password; no system authority answers here, so no password is accepted.
    /// </summary>
    public static class AuthenticationService
    {
        public static bool AuthenticateUser(string username, string password)
        {
            return false;
        }
    }
}
