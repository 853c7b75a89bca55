namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The row of an entry's keywords (tags), each drawn on its own.
    /// </summary>
    public class OverviewRowKeyword : OverviewRow
    {
        public string[] Keywords { get; set; }
    }
}
