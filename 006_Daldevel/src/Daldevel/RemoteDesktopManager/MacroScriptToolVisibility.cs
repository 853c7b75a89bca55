namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Where a session tool shows: in the menus of the entries, or only in its own list.
    /// </summary>
    public enum MacroScriptToolVisibility
    {
        Visible,
        Hidden
    }
}
