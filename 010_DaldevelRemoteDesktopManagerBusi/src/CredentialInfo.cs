namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user name, domain and password that an entry logs on with.
    /// </summary>
    public class CredentialInfo
    {
        public string Domain { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
