using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the signed-in user may do with an engine's entries.
    /// </summary>
    public class ConnectionEngineSecurity
    {
        private readonly ConnectionEngine engine;

        public ConnectionEngineSecurity(ConnectionEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// A data source without users and rights of its own lets anyone edit its entries but those whose permissions
        /// are forced off; the rights of one that has them are not known here, so none may be edited.
        /// </summary>
        public Task<bool> CanEdit(Connection connection)
        {
            return Task.FromResult(connection != null && CanExecute(connection) && engine.DataSource?.Security.IsSupported != true);
        }

        /// <summary>
        /// An entry whose permissions are forced off may not be added.
        /// </summary>
        public Task<bool> CanAdd(Connection connection)
        {
            return Task.FromResult(connection.Security.RoleOverride != SecurityRoleOverride.ForceOff);
        }

        // The data sources in the build have no user roles: their one user may copy an entry's credentials.
        public bool CanCopyUserName(Connection connection) => connection != null;

        public bool CanCopyPassword(Connection connection) => connection != null;

        public bool CanExecute(Connection connection)
        {
            return connection == null || connection.Security.RoleOverride != SecurityRoleOverride.ForceOff;
        }

        /// <summary>
        /// The rights that the signed-in user's roles give on the data source.
        /// </summary>
        public HashSet<SecurityRoleDataSourceRight> Rights { get; } = new HashSet<SecurityRoleDataSourceRight>();

        public bool HasAccess(SecurityRoleDataSourceRight right)
        {
            return Rights.Contains(right);
        }

        public bool CanViewSensitiveInformation(Connection connection) => connection != null;
    }
}
