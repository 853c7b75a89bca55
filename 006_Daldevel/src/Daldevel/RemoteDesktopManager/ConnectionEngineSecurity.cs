using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the signed-in user may do with an entry: an entry whose permissions are forced off may be neither opened
    /// nor changed.
    /// </summary>
    public class ConnectionEngineSecurity
    {
        public bool CanExecute(Connection connection)
        {
            return connection == null || connection.Security.RoleOverride != SecurityRoleOverride.ForceOff;
        }

        public Task<bool> CanEdit(Connection connection)
        {
            return Task.FromResult(CanExecute(connection));
        }
    }
}
