namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A field that an import or a synchronization fills, when enabled.
    /// </summary>
    public class SyncField
    {
        public bool Enabled { get; set; }

        public SyncFieldName Field { get; set; }
    }
}
