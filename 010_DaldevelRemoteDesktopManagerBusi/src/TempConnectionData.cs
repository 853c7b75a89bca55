namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the app keeps about an entry while it runs and never saves: the entry that holds it as a legacy child.
    /// </summary>
    public class TempConnectionData
    {
        public Connection ParentLegacy { get; set; }
    }
}
