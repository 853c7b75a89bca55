namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A sub-entry of an entry in the HTML overview.
    /// </summary>
    public class SubConnectionOverview
    {
        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Image { get; set; }

        public OverviewRow[] GeneralSubRows { get; set; }

        public OverviewRow[] ConnectionSubRows { get; set; }

        public OverviewRow[] AdditionalSubRows { get; set; }
    }
}
