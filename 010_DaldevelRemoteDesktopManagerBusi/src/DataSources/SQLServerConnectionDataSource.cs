namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A SQL Server data source, or an Azure SQL one.
    /// </summary>
    public class SQLServerConnectionDataSource : BaseConnectionDataSource
    {
        public SQLServerConnectionDataSource()
        {
        }

        public SQLServerConnectionDataSource(bool isAzure)
        {
            IsAzure = isAzure;
        }

        public bool IsAzure { get; set; }
    }
}
