namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a terminal entry (SSH, Telnet or serial).
    /// </summary>
    public class TerminalConnection
    {
        public string Host { get; set; }

        public int HostPort { get; set; }
    }
}
