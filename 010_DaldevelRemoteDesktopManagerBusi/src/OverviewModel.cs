namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The HTML overview of entries: the page's title, its warnings and one part per entry.
    /// </summary>
    public class OverviewModel
    {
        public string FileName { get; set; }

        public OverviewWarning[] Warnings { get; set; }

        public OverviewEntry[] Entries { get; set; }
    }
}
