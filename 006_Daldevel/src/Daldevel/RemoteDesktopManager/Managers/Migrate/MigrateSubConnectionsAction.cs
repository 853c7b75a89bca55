using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers.Migrate
{
    /// <summary>
    /// Moves the sub-connections of an entry into the current form.
    /// </summary>
    public static class MigrateSubConnectionsAction
    {
        /// <summary>
        /// The migrated copy of a template, or null when it has nothing to migrate: the model as it stands
        /// holds no sub-connections in an older form.
        /// </summary>
        public static Connection MigrateTemplate(ConnectionEngine engine, Connection connection)
        {
            return null;
        }
    }
}
