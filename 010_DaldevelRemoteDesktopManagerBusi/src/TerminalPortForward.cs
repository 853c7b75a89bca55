namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A port that a session forwards: the local one it listens on.
    /// </summary>
    public class TerminalPortForward
    {
        public int SourcePort { get; set; }
    }
}
