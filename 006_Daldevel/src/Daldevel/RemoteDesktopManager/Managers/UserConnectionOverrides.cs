using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The overrides that the signed-in user keeps for the entries of a data source, as one saved string.
    /// </summary>
    public class UserConnectionOverrides
    {
        public string ConnectionUserOverridesSaverString { get; set; }

        /// <summary>
        /// Keeps the override for the entry, in place of the one it had.
        /// </summary>
        public void AddConnectionOverride(ConnectionEngine engine, Connection connection, BaseConnectionOverride connectionOverride, OverrideMode overrideMode)
        {
            connectionOverride.ConnectionID = connection.ID.ToString();
            var overrides = BaseConnectionOverride.FromSaverString(ConnectionUserOverridesSaverString).Where(o => o.ConnectionID != connectionOverride.ConnectionID);
            ConnectionUserOverridesSaverString = BaseConnectionOverride.ToSaverString(overrides.Append(connectionOverride).ToArray());
        }

        public BaseConnectionOverride GetConnectionOverride(Connection connection, OverrideMode mode)
        {
            return BaseConnectionOverride.Find(ConnectionUserOverridesSaverString, connection);
        }

        public ConnectionSettingOverrideMode GetOverrideMode(Connection connection)
        {
            return GetConnectionOverride(connection, OverrideMode.Context) != null ? ConnectionSettingOverrideMode.User : ConnectionSettingOverrideMode.None;
        }
    }
}
