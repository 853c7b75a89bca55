using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A line of the activity log for an entry that was opened: by whom, in which session of the app.
    /// </summary>
    public class LogConnectionOpenedInfo(Connection connection, string dataSourceID, string repositoryID, string message, string userName, Guid sessionID)
    {
        public Connection Connection => connection;

        public string DataSourceID => dataSourceID;

        public string RepositoryID => repositoryID;

        public string Message => message;

        public string UserName => userName;

        public Guid SessionID => sessionID;

        /// <summary>
        /// A closing line follows for the same session.
        /// </summary>
        public bool SupportClose { get; set; }
    }
}
