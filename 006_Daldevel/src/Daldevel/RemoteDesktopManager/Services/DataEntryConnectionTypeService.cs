/*
 * Serves data entry connection types through the shared BaseConnectionTypeService contract by
 * forwarding each member other than ServiceName to the static DataEntryConnectionTypeManager, so
 * the service holds no state and all instances read the same descriptors. The overrides let code
 * that holds only the base type reach the data entry logic. The extra members cover creating
 * entries, reading host and credential fields, and the Touch methods, which pass a prompt and a
 * description on to the manager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class DataEntryConnectionTypeService : BaseConnectionTypeService<DataEntryConnectionType, DataEntryConnectionTypeDescriptor>, IDataEntryConnectionTypeService
    {
        /// <summary>
        /// Overrides the base descriptors with the manager's array, which is read anew on each
        /// access.
        /// </summary>
        public override IConnectionTypeDescriptor[] Descriptors => DataEntryConnectionTypeManager.Descriptors;

        public override string ServiceName => "DataEntryConnectionTypeService";

        public Business.Connection CreateConnection(ConnectionEngine engine, DataEntryConnectionType connectionType)
        {
            return DataEntryConnectionTypeManager.CreateConnection(engine, connectionType);
        }

        /// <summary>
        /// Lookup by type plus subtype string; calls to the base class Find with these arguments
        /// land here through virtual dispatch.
        /// </summary>
        public override DataEntryConnectionTypeDescriptor Find(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            return DataEntryConnectionTypeManager.Find(engine, connectionType, connectionSubType);
        }

        public ConnectionDisplayMode GetDataEntryDisplayMode(ConnectionDisplayMode displayMode)
        {
            return DataEntryConnectionTypeManager.GetDataEntryDisplayMode(displayMode);
        }

        public ConnectionCustomAction[] GetEnabledClipboardCustomAction(ConnectionEngine engine, Business.Connection connection)
        {
            return DataEntryConnectionTypeManager.GetEnabledClipboardCustomAction(engine, connection);
        }

        public override string GetHost(ConnectionEngine engine, Business.Connection connection, bool resolve = false)
        {
            return DataEntryConnectionTypeManager.GetHost(engine, connection);
        }

        public bool HasType(Business.Connection connection, DataEntryConnectionType dataEntryConnectionType)
        {
            return DataEntryConnectionTypeManager.HasType(connection, dataEntryConnectionType);
        }

        public override string GetHostDomain(ConnectionEngine engine, Business.Connection connection, bool resolving = true)
        {
            return DataEntryConnectionTypeManager.GetHostDomain(connection);
        }

        public override string GetHostPassword(ConnectionEngine engine, Business.Connection connection, CredentialResolveMode resolving = CredentialResolveMode.Default)
        {
            return DataEntryConnectionTypeManager.GetHostPassword(connection);
        }

        public override int GetHostPort(ConnectionEngine engine, Business.Connection connection)
        {
            return DataEntryConnectionTypeManager.GetHostPort(connection);
        }

        public override string GetHostUserName(ConnectionEngine engine, Business.Connection connection, bool resolving = true)
        {
            return DataEntryConnectionTypeManager.GetHostUserName(connection);
        }

        public override string GetHostWithPort(ConnectionEngine engine, Business.Connection connection)
        {
            return DataEntryConnectionTypeManager.GetHostWithPort(engine, connection);
        }

        /// <summary>
        /// Builds the type identifier from type and subtype inside the manager; DocumentTypeService
        /// has a matching GetTypeID for document types.
        /// </summary>
        public string GetTypeID(DataEntryConnectionType connectionType, string connectionSubType)
        {
            return DataEntryConnectionTypeManager.GetTypeID(connectionType, connectionSubType);
        }

        /// <summary>
        /// This method and the Touch methods below return void, so callers see only the side
        /// effects the manager performs with the engine, connection and prompt passed in.
        /// </summary>
        public void SuppliedLoginCredentials(ConnectionEngine engine, Business.Connection connection, OpenSessionComment comment)
        {
            DataEntryConnectionTypeManager.SuppliedLoginCredentials(engine, connection, comment);
        }

        public void TouchCopyConnectionString(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt)
        {
            DataEntryConnectionTypeManager.TouchCopyConnectionString(engine, connection, prompt);
        }

        /// <summary>
        /// Both defaults are passed straight through, so omitting them sends a null prompt and
        /// ConnectionLogMessage.All to the manager; a call through the interface uses the
        /// interface's own default values instead, because C# takes defaults from the declaration
        /// the call binds to.
        /// </summary>
        public void TouchCopyCustomData(ConnectionEngine engine, Business.Connection connection, string customDataLabel, OpenSessionComment prompt = null, ConnectionLogMessage logMessage = ConnectionLogMessage.All)
        {
            DataEntryConnectionTypeManager.TouchCopyCustomData(engine, connection, customDataLabel, prompt, logMessage);
        }

        /// <summary>
        /// TouchCopyDomain, TouchCopyPassword and TouchCopyUserName share one parameter shape;
        /// username defaults to null and is forwarded as given, so the manager decides what a null
        /// username means.
        /// </summary>
        public void TouchCopyDomain(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            DataEntryConnectionTypeManager.TouchCopyDomain(engine, connection, prompt, description, username);
        }

        public void TouchCopyPassword(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            DataEntryConnectionTypeManager.TouchCopyPassword(engine, connection, prompt, description, username);
        }

        public void TouchCopyUserName(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            DataEntryConnectionTypeManager.TouchCopyUserName(engine, connection, prompt, description, username);
        }

        /// <summary>
        /// Takes two connections, the credential entry first and then the connection it was used
        /// for, plus the destination; both have the same type, so swapping the first two still
        /// compiles but passes the wrong entries.
        /// </summary>
        public void TouchCredentialUsed(ConnectionEngine engine, Business.Connection credential, Business.Connection connection, CredentialRepositoryDestination destination, string description = "")
        {
            DataEntryConnectionTypeManager.TouchCredentialUsed(engine, credential, connection, destination, description);
        }

        public void TouchExecuteTypingMacro(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt)
        {
            DataEntryConnectionTypeManager.TouchExecuteTypingMacro(engine, connection, prompt);
        }

        public void TouchLoginCredentials(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt)
        {
            DataEntryConnectionTypeManager.TouchLoginCredentials(engine, connection, prompt);
        }

        /// <summary>
        /// description defaults to an empty string here, not null, and is forwarded unchanged.
        /// </summary>
        public void TouchViewPassword(ConnectionEngine engine, Business.Connection connection, OpenSessionComment prompt, string description = "", string username = null)
        {
            DataEntryConnectionTypeManager.TouchViewPassword(engine, connection, prompt, description, username);
        }
    }
}
