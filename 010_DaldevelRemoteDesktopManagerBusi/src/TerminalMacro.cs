namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A line of a macro typed into a terminal session.
    /// </summary>
    public class TerminalMacro
    {
        public string Macro { get; set; }
    }
}
