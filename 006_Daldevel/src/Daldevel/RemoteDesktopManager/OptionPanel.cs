namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The page that the options window opens on.
    /// </summary>
    public enum OptionPanel
    {
        General,
        Security
    }
}
