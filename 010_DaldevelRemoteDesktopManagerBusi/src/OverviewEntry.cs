namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One entry of the HTML overview: its title and icon, then the rows of its sections.
    /// </summary>
    public class OverviewEntry
    {
        public string Title { get; set; }

        public string SubTitle { get; set; }

        /// <summary>
        /// The entry's icon, as HTML (an SVG or an image tag).
        /// </summary>
        public string Image { get; set; }

        public TemporaryAccessWarning[] TemporaryAccessWarnings { get; set; }

        public OverviewRow[] GeneralRows { get; set; }

        public OverviewRow[] ConnectionRows { get; set; }

        public OverviewTable CustomFieldTable { get; set; }

        public OverviewRow[] AdditionalInfoRows { get; set; }

        public SubConnectionOverview[] SubConnectionOverviews { get; set; }
    }
}
