namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which entry the editor is opened on: an entry of the vault, or one of the user's own defaults.
    /// </summary>
    public enum ConnectionEditMethod
    {
        Default,
        MyDefault
    }
}
