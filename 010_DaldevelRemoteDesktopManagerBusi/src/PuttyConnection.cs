namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a PuTTY entry, which the app's own terminal opens in its place.
    /// </summary>
    public class PuttyConnection : PrivateKeySettings
    {
        public string Host { get; set; }

        public int HostPort { get; set; }

        public TerminalConnection ToTerminalConnection()
        {
            return new TerminalConnection { Host = this.Host, HostPort = this.HostPort };
        }
    }
}
