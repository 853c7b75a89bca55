namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A contact named by a software entry: either an entry of the data source or a plain name.
    /// </summary>
    public class SoftwareContactItem
    {
        public string DisplayName { get; set; }

        public string SourceContactId { get; set; }
    }
}
