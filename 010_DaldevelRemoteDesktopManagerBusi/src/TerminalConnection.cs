namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The terminal settings of an entry: the ports it forwards.
    /// </summary>
    public class TerminalConnection : PrivateKeySettings
    {
        public TerminalPortForward[] PortForwards { get; set; } = new TerminalPortForward[0];

        public TerminalConnection Clone()
        {
            return (TerminalConnection)MemberwiseClone();
        }

        public string Host { get; set; }

        public int HostPort { get; set; }
    }
}
