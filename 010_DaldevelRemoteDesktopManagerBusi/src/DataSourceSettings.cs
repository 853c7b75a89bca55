namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings that a data source imposes on its users.
    /// </summary>
    public class DataSourceSettings
    {
        public DefaultBoolean AllowSubConnection { get; set; }
    }
}
