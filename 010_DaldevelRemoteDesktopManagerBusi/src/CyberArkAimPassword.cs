namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An account's credentials as the CyberArk Central Credential Provider gives them.
    /// </summary>
    public class CyberArkAimPassword
    {
        public string Address { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
