using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the user may do with the entries of an engine: an entry whose permissions are forced off denies it.
    /// </summary>
    public class ConnectionEngineSecurity
    {
        public Task<bool> CanAdd(Connection connection)
        {
            return Task.FromResult(connection.Security.RoleOverride != SecurityRoleOverride.ForceOff);
        }
    }
}
