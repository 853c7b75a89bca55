namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The security provider that encrypts the data source's entries: its name ("Default" for the built-in one).
    /// </summary>
    public class ConnectionEngineSecurityProvider
    {
        public string Current { get; set; } = "Default";
    }
}
