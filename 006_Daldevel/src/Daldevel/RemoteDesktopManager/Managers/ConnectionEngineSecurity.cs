using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the signed-in user of an engine's data source may do with its entries.
    /// </summary>
    public class ConnectionEngineSecurity
    {
        // The data sources in the build have no user roles: their one user may copy an entry's credentials.
        public bool CanCopyUserName(Connection connection) => connection != null;

        public bool CanCopyPassword(Connection connection) => connection != null;
    }
}
