/*
 * Exposes connection-override operations as a named service by handing most calls either to the
 * static ConnectionOverrideManager or to the UserOverride object of a context. Calls that take an
 * engine reach engine.Context.UserOverride, while the saver string property uses
 * ConnectionManager.DataSource.Context.UserOverride, so the two paths can address different
 * contexts. The class keeps no state of its own.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionOverrideService : IConnectionOverrideService
    {
        public BaseConnectionOverride[] ConnectionLocalOverrides => ConnectionOverrideManager.ConnectionLocalOverrides;

        /// <summary>
        /// Reads and writes through the global ConnectionManager.DataSource context rather than any
        /// engine's context, so a value set here is seen by whatever holds that context.
        /// </summary>
        public string ConnectionUserOverridesSaverString
        {
            get => ConnectionManager.DataSource.Context.UserOverride.ConnectionUserOverridesSaverString;
            set => ConnectionManager.DataSource.Context.UserOverride.ConnectionUserOverridesSaverString = value;
        }

        /// <summary>
        /// The literal matches the class name, and this is the name the service is identified by.
        /// </summary>
        public string ServiceName => "ConnectionOverrideService";

        public void AddConnectionOverride(ConnectionEngine engine, Connection connection, BaseConnectionOverride connectionOverride, OverrideMode overrideMode)
        {
            engine.Context.UserOverride.AddConnectionOverride(engine, connection, connectionOverride, overrideMode);
        }

        public void ApplyOverride(ConnectionEngine engine, Connection connection, OverrideMode mode, bool applyCredentials = true)
        {
            ConnectionOverrideManager.ApplyOverride(engine, connection, mode, applyCredentials);
        }

        public bool CanEditCredentialsOverride(Connection connection, OverrideMode mode)
        {
            return true;
        }

        public void EditConnectionOverride(ConnectionEngine engine, Connection currentConnection, OverrideMode overrideMode)
        {
            ConnectionOverrideManager.EditConnectionOverride(engine, currentConnection, overrideMode);
        }

        public BaseConnectionOverride GetConnectionOverride(ConnectionEngine engine, Connection connection, OverrideMode mode)
        {
            return engine.Context.UserOverride.GetConnectionOverride(connection, mode);
        }

        public ConnectionSettingOverrideMode GetOverrideMode(ConnectionEngine engine, Connection connection)
        {
            // Only Context and UserOverride are null-checked; if either is null the result is the
            // enum's zero value instead of an exception.
            return engine.Context?.UserOverride?.GetOverrideMode(connection) ?? default;
        }

        /// <summary>
        /// Takes a ContextSubDataSource directly instead of an engine, so it can be asked without
        /// one; mode falls back to Template when omitted.
        /// </summary>
        public bool HasCredentialsOverride(Connection connection, ContextSubDataSource context, OverrideMode mode = OverrideMode.Template)
        {
            return ConnectionOverrideManager.HasCredentialsOverride(connection, context, mode);
        }

        public bool HasOverride(ConnectionEngine engine, Connection connection, OverrideMode mode = OverrideMode.Template)
        {
            return ConnectionOverrideManager.HasOverride(engine, connection, mode);
        }

        public void SetLocalConnectionOverrides(BaseConnectionOverride[] localOverrides)
        {
            ConnectionOverrideManager.SetLocalConnectionOverrides(localOverrides);
        }
    }
}
