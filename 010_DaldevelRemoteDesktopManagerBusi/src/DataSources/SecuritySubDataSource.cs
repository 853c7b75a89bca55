namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Whether a data source has users and rights of its own (a local file has none).
    /// </summary>
    public class SecuritySubDataSource
    {
        public bool IsSupported { get; set; }
    }
}
