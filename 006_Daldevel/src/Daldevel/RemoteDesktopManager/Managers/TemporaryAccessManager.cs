using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Temporary access to entries that the user's role does not open, granted by an approver on the server of a data
    /// source that supports it; the data sources in the build grant none.
    /// </summary>
    public static class TemporaryAccessManager
    {
        /// <summary>
        /// Reads the requests granted to the user again; the data sources here keep none.
        /// </summary>
        public static void RefreshCache(ConnectionEngine engine)
        {
        }

        /// <summary>
        /// Whether a granted request gives the right on the entry: the data sources here grant no request.
        /// </summary>
        public static TemporaryAccessResult ValidateTemporaryAccess(ConnectionEngine engine, Connection connection, SecurityRoleRight right, bool prompt = false, bool showMessage = false)
        {
            return TemporaryAccessResult.NO_MATCH;
        }

        /// <summary>
        /// The data source grants temporary access: a server data source may.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine)
        {
            return engine.DataSource?.IsEnterpriseDataSource == true;
        }

        /// <summary>
        /// The requests granted to a user on an entry that are still running; the data sources here keep none.
        /// </summary>
        public static Business.Security.AccessRequest[] GetActiveAccessRequests(ConnectionEngine engine, Guid connectionID, string userID)
        {
            return Array.Empty<Business.Security.AccessRequest>();
        }
    }
}
