using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the signed-in user may do with an entry: an entry whose permissions are forced off may not be opened.
    /// </summary>
    public class ConnectionEngineRole
    {
        public bool CanExecute(Connection connection)
        {
            return connection == null || connection.Security.RoleOverride != SecurityRoleOverride.ForceOff;
        }
    }
}
