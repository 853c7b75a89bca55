namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A row whose value is a link (a web page), with the icon of the button that opens it.
    /// </summary>
    public class OverviewRowHref : OverviewRow
    {
        public string Href { get; set; }

        public string ButtonSvg { get; set; }
    }
}
