using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A line of information for an entry's activity log, with the data source and vault it was written in.
    /// </summary>
    public class LogConnectionInformationInfo(Connection connection, string dataSourceID, string repositoryID, string message)
    {
        public Connection Connection => connection;

        public string DataSourceID => dataSourceID;

        public string Message => message;

        public string RepositoryID => repositoryID;
    }
}
