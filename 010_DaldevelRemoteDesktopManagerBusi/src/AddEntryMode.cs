namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// How the data source lets the user add an entry: not set, or the intelligent add (templates first).
    /// </summary>
    public enum AddEntryMode
    {
        None,
        Intelligent
    }
}
