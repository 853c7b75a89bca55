namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The account an entry signs in to its machine's Intel AMT with.
    /// </summary>
    public class IntelAMTConnection
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
