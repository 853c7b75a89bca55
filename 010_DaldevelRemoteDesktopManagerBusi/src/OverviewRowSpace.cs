namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A blank row between two groups of rows (the kinds of a data entry).
    /// </summary>
    public class OverviewRowSpace : OverviewRow
    {
        public OverviewRowSpace()
        {
            this.Value = "Space";
        }
    }
}
