namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A row whose value is HTML, written into the page as it is.
    /// </summary>
    public class OverviewRowHtmlDocument : OverviewRow
    {
    }
}
