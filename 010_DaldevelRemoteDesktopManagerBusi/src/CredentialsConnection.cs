namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials of an entry.
    /// </summary>
    public class CredentialsConnection
    {
        public string Domain { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
