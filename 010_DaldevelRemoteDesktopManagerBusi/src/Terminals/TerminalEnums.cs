// Terminal choices that the options hold.
namespace Daldevel.RemoteDesktopManager.Business.Terminals
{
    /// <summary>
    /// Each enum has one member, which is value 0, so it is also the default of any field of that
    /// type.
    /// </summary>
    public enum TerminalApplication
    {
        WindowsTerminal
    }

    public enum TerminalCopyMode
    {
        FormattedText
    }

    public enum TerminalCursorBlink
    {
        Off
    }

    public enum TerminalCursorType
    {
        UnderLine
    }

    public enum TerminalSelectionType
    {
        Normal
    }
}
