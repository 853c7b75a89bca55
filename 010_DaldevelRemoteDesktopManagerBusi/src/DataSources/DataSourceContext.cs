namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// What an engine knows of its data source once connected: the settings that the data source imposes.
    /// </summary>
    public class DataSourceContext
    {
        public DataSourceSettings DataSourceSettings { get; set; } = new DataSourceSettings();
    }
}
