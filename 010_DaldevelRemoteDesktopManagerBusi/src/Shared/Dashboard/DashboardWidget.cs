namespace Daldevel.RemoteDesktopManager.Business.Shared.Dashboard
{
    /// <summary>
    /// A widget of the dashboard; its icon is named by SvgName (a color name in brackets for the default icon).
    /// </summary>
    public class DashboardWidget
    {
        public string SvgName { get; set; }
    }
}
