/*
 * Gives the static ConnectionTypeManager an instance form: the class implements
 * IConnectionTypeService and fills in the members of BaseConnectionTypeService<ConnectionType,
 * ConnectionTypeDescriptor>, and each member calls the ConnectionTypeManager member of the same
 * name and returns its result. It declares no fields, so any cached descriptors or other state
 * come from the manager, and two instances of this class behave the same. Queries come in two
 * shapes: one keyed by a Connection instance, the other by a ConnectionType plus a subtype string.
 * Most queries also take the ConnectionEngine that the answer is asked for. Getters read host
 * details through the manager, and the Set members pass new values to it.
 */
using System.Security;
using System.Security.Cryptography;

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Because the base class is closed over ConnectionType and ConnectionTypeDescriptor, the
    /// overridden members such as Find return the concrete descriptor type rather than the
    /// interface.
    /// </summary>
    public class ConnectionTypeService : BaseConnectionTypeService<ConnectionType, ConnectionTypeDescriptor>, IConnectionTypeService
    {
        /// <summary>
        /// Read from the manager on every access with nothing cached here, so each read returns
        /// whatever the manager holds at that moment; typed as the interface array, unlike
        /// GetDescriptors(engine), which returns ConnectionTypeDescriptor[].
        /// </summary>
        public override IConnectionTypeDescriptor[] Descriptors => ConnectionTypeManager.Descriptors;
        /// <summary>
        /// Fixed name reported for this service; ConsoleService and ContactTypeService follow the
        /// same pattern with their own class names.
        /// </summary>
        public override string ServiceName => "ConnectionTypeService";

        /// <summary>
        /// Keyed by type and subtype rather than by a connection, so it can be asked before any
        /// Connection instance exists; PrepareCustomOpen further down is the connection-based step.
        /// </summary>
        public bool SupportCustomOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportCustomOpen(engine, connectionType, connectionSubType);
        }

        public bool SupportParentHypervisorHost(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportParentHypervisorHost(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Returns nothing and checks nothing first, so any effect of the post-connect step lives
        /// entirely in the manager.
        /// </summary>
        public void AfterConnect(ConnectionEngine engine, Connection connection)
        {
            ConnectionTypeManager.AfterConnect(engine, connection);
        }

        /// <summary>
        /// Each Are...Available query from here down takes only the engine, so its answer covers
        /// the engine as a whole rather than any one connection or type.
        /// </summary>
        public bool AreContactAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreContactAvailable(engine);
        }

        public bool AreCredentialsAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreCredentialsAvailable(engine);
        }

        public bool AreDataEntriesAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreDataEntriesAvailable(engine);
        }

        public bool AreDocumentsAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreDocumentsAvailable(engine);
        }

        public bool AreFoldersAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreFoldersAvailable(engine);
        }

        public bool AreSessionAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreSessionAvailable(engine);
        }

        public bool AreSessionScriptToolsAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreSessionScriptToolsAvailable(engine);
        }

        public bool AreVPNAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreVPNAvailable(engine);
        }

        public bool AreWebsiteAvailable(ConnectionEngine engine)
        {
            return ConnectionTypeManager.AreWebsiteAvailable(engine);
        }

        /// <summary>
        /// Takes only the connection, with no engine; SupportLogOff and SupportForceLogOff below
        /// ask a related question, by type and subtype or by connection, with an engine.
        /// </summary>
        public bool CanLogOff(Connection connection)
        {
            return ConnectionTypeManager.CanLogOff(connection);
        }

        /// <summary>
        /// Hands back whatever BaseConnectionOverride the manager creates; this wrapper keeps no
        /// reference to it.
        /// </summary>
        public BaseConnectionOverride CreateConnectionOverride(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.CreateConnectionOverride(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// No engine is passed, so the engine cannot influence this descriptor lookup through the
        /// arguments; the same holds for GetConnectionTypeDescriptorModel below.
        /// </summary>
        public ConnectionConnectorDescriptor GetConnectionConnectorDescriptorModel(ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.GetConnectionConnectorDescriptorModel(connectionType, connectionSubType);
        }

        /// <summary>
        /// resolving defaults to true; C# takes optional values from the declaration the caller
        /// compiles against, so a call through the interface gets the default declared there
        /// instead.
        /// </summary>
        public DataConnectionString GetConnectionString(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            return ConnectionTypeManager.GetConnectionString(engine, connection, resolving);
        }

        public ConnectionTypeDescriptor GetConnectionTypeDescriptorModel(ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.GetConnectionTypeDescriptorModel(connectionType, connectionSubType);
        }

        /// <summary>
        /// Not marked override, so code holding a BaseConnectionTypeService reference cannot reach
        /// this connection-based overload and binds to the type/subtype Find below.
        /// </summary>
        public ConnectionTypeDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.Find(engine, connection);
        }

        /// <summary>
        /// Overrides the base lookup, so any call to Find(engine, type, subType) on an instance of
        /// this class runs here, including calls made from inside the base class.
        /// </summary>
        public override ConnectionTypeDescriptor Find(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.Find(engine, connectionType, connectionSubType);
        }

        public ConnectionConnectorDescriptor FindConnector(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.FindConnector(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Takes only the connection, no engine; the root type comes back exactly as the manager
        /// returns it.
        /// </summary>
        public ConnectionRootType GetConnectionRootType(Connection connection)
        {
            return ConnectionTypeManager.GetConnectionRootType(connection);
        }

        public string GetDefaultOS(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.GetDefaultOS(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// The only member here typed with IConnectionEngine instead of the concrete
        /// ConnectionEngine, so it accepts any implementation of that interface.
        /// </summary>
        public int GetDefaultPort(IConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetDefaultPort(engine, connection);
        }

        /// <summary>
        /// Returns the base descriptor type, whereas Find(engine, connection) returns
        /// ConnectionTypeDescriptor; the two calls go to different manager members.
        /// </summary>
        public BaseConnectionTypeDescriptor GetDescriptor(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetDescriptor(engine, connection);
        }

        /// <summary>
        /// Engine-specific counterpart of the Descriptors property, returned as the concrete
        /// descriptor array.
        /// </summary>
        public ConnectionTypeDescriptor[] GetDescriptors(ConnectionEngine engine)
        {
            return ConnectionTypeManager.GetDescriptors(engine);
        }

        /// <summary>
        /// resolve defaults to false here, while GetHostDomain, GetHostUserName and GetPrivateKey
        /// default their flag to true, so a bare GetHost(engine, connection) call passes false to
        /// the manager.
        /// </summary>
        public override string GetHost(ConnectionEngine engine, Connection connection, bool resolve = false)
        {
            return ConnectionTypeManager.GetHost(engine, connection, resolve);
        }

        /// <summary>
        /// openConnectionParameters defaults to null, so callers that omit it pass null through to
        /// the manager.
        /// </summary>
        public CredentialInfo GetHostCredentialInfo(ConnectionEngine engine, Connection connection, Connection owner, CredentialResolveParameters resolveParameters, OpenConnectionParameter openConnectionParameters = null, CredentialInfo result = null)
        {
            return ConnectionTypeManager.GetHostCredentialInfo(engine, connection, owner, resolveParameters, openConnectionParameters, null);
        }

        public override string GetHostDomain(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            return ConnectionTypeManager.GetHostDomain(engine, connection, resolving);
        }

        public override string GetHostExtended(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostExtended(engine, connection);
        }

        public override string GetHostFull(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostFull(engine, connection);
        }

        public override bool GetHostHasPromptForCredentials(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostHasPromptForCredentials(engine, connection);
        }

        /// <summary>
        /// Takes a CredentialResolveMode rather than the bool used by the other host getters, and
        /// defaults to CredentialResolveMode.Online.
        /// </summary>
        public override string GetHostPassword(ConnectionEngine engine, Connection connection, CredentialResolveMode resolving = CredentialResolveMode.Online)
        {
            return ConnectionTypeManager.GetHostPassword(engine, connection, resolving);
        }

        /// <summary>
        /// Port stored for this connection as the manager reports it; GetDefaultPort above is a
        /// separate manager call.
        /// </summary>
        public override int GetHostPort(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostPort(engine, connection);
        }

        public override string GetHostUserName(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            return ConnectionTypeManager.GetHostUserName(engine, connection, resolving);
        }

        public override string GetHostWithPort(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostWithPort(engine, connection);
        }

        /// <summary>
        /// Takes the engine and the connection and returns the manager's string as is, without
        /// checking it here.
        /// </summary>
        public string GetParameterValue(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetParameterValue(engine, connection);
        }

        public DataPrivateKey GetPrivateKey(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            return ConnectionTypeManager.GetPrivateKey(engine, connection, resolving);
        }

        /// <summary>
        /// Two GetTypeID overloads give a type id either from a connection or from a type/subtype
        /// pair, and neither one takes an engine.
        /// </summary>
        public string GetTypeID(Connection connection)
        {
            return ConnectionTypeManager.GetTypeID(connection);
        }

        public string GetTypeID(ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.GetTypeID(connectionType, connectionSubType);
        }

        /// <summary>
        /// Unlike GetTypeID, this requires the engine, and it overrides the base member.
        /// </summary>
        public override string GetTypeName(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetTypeName(engine, connection);
        }

        public string GetUrl(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetUrl(engine, connection);
        }

        /// <summary>
        /// The two GetWebBrowserExtensionMode overloads are picked at compile time by the static
        /// type of the second argument, WebConnection or DataEntryConnection.
        /// </summary>
        public WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine, WebConnection webConnection)
        {
            return ConnectionTypeManager.GetWebBrowserExtensionMode(engine, webConnection);
        }

        public WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine, DataEntryConnection dataEntryConnection)
        {
            return ConnectionTypeManager.GetWebBrowserExtensionMode(engine, dataEntryConnection);
        }

        /// <summary>
        /// IsSupported comes in a connection form and a type/subtype form; the second uses the
        /// parameter names type and subType instead of connectionType and connectionSubType, which
        /// matters to callers that pass named arguments.
        /// </summary>
        public bool IsSupported(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.IsSupported(engine, connection);
        }

        public bool IsSupported(ConnectionEngine engine, ConnectionType type, string subType)
        {
            return ConnectionTypeManager.IsSupported(engine, type, subType);
        }

        /// <summary>
        /// Returns the manager's bool unchanged; this wrapper adds no steps before or after the
        /// call.
        /// </summary>
        public bool PrepareCustomOpen(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.PrepareCustomOpen(engine, connection);
        }

        /// <summary>
        /// SetHost, SetHostFull and SetHostWithPort each take a plain string and call separate
        /// manager members, so the format each one expects is decided by the manager.
        /// </summary>
        public override void SetHost(ConnectionEngine engine, Connection connection, string host)
        {
           ConnectionTypeManager.SetHost(engine, connection, host);
        }

        public override void SetHostDomain(ConnectionEngine engine, Connection connection, string domain)
        {
            ConnectionTypeManager.SetHostDomain(engine, connection, domain);
        }

        public override void SetHostFull(ConnectionEngine engine, Connection connection, string host)
        {
            ConnectionTypeManager.SetHostFull(engine, connection, host);
        }

        /// <summary>
        /// The string and SecureString overloads are chosen by the argument's static type; a bare
        /// null literal converts to both, so SetHostPassword(engine, connection, null) does not
        /// compile without a cast.
        /// </summary>
        public override bool SetHostPassword(ConnectionEngine engine, Connection connection, string password)
        {
            return ConnectionTypeManager.SetHostPassword(engine, connection, password);
        }

        public override bool SetHostPassword(ConnectionEngine engine, Connection connection, SecureString password)
        {
            return ConnectionTypeManager.SetHostPassword(engine, connection, password);
        }

        /// <summary>
        /// The port is passed on without any range check in this class.
        /// </summary>
        public override void SetHostPort(ConnectionEngine engine, Connection connection, int port)
        {
            ConnectionTypeManager.SetHostPort(engine, connection, port);
        }

        public override void SetHostUserName(ConnectionEngine engine, Connection connection, string userName)
        {
            ConnectionTypeManager.SetHostUserName(engine, connection, userName);
        }

        public override void SetHostWithPort(ConnectionEngine engine, Connection connection, string host)
        {
            ConnectionTypeManager.SetHostWithPort(engine, connection, host);
        }

        /// <summary>
        /// GetHostUrl, GetHostUrlMain and SetHostUrl are not overrides, so they are reachable only
        /// through this class or an interface that declares them.
        /// </summary>
        public string GetHostUrl(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.GetHostUrl(engine, connection);
        }

        public string GetHostUrlMain(ConnectionEngine engine, Connection connection)
        {
           return ConnectionTypeManager.GetHostUrlMain(engine, connection);
        }

        /// <summary>
        /// Takes no engine, only the type and subtype.
        /// </summary>
        public bool IsPlatformSupported(ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.IsPlatformSupported(connectionType, connectionSubType);
        }

        public void SetHostUrl(ConnectionEngine engine, Connection connection, string url)
        {
            ConnectionTypeManager.SetHostUrl(engine, connection, url);
        }

        /// <summary>
        /// Setter paired with GetPrivateKey above; the DataPrivateKey reference is handed over as
        /// given.
        /// </summary>
        public void SetPrivateKey(ConnectionEngine engine, Connection connection, DataPrivateKey privateKey)
        {
            ConnectionTypeManager.SetPrivateKey(engine, connection, privateKey);
        }

        /// <summary>
        /// Takes the connection alone, with no engine.
        /// </summary>
        public bool SupportAttachedDocument(Connection connection)
        {
            return ConnectionTypeManager.SupportAttachedDocument(connection);
        }

        public bool SupportBatchEdit(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportBatchEdit(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Takes a connection rather than a type/subtype pair, unlike most of the Support...
        /// queries around it.
        /// </summary>
        public bool SupportsAdvancedPowershellSettings(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportsAdvancedPowershellSettings(engine, connection);
        }

        public bool SupportConnectionString(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportConnectionString(engine, connection);
        }

        public bool SupportConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportConsole(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// The connection overload takes no subMode, while the type/subtype overload below requires
        /// an int subMode; SupportExternal has the same pair of shapes.
        /// </summary>
        public bool SupportEmbedded(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportEmbedded(engine, connection);
        }

        public bool SupportEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            return ConnectionTypeManager.SupportEmbedded(engine, connectionType, connectionSubType, subMode);
        }

        public bool SupportExternal(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportExternal(engine, connection);
        }

        public bool SupportExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            return ConnectionTypeManager.SupportExternal(engine, connectionType, connectionSubType, subMode);
        }

        public bool SupportForceLogOff(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportForceLogOff(engine, connection);
        }

        public bool SupportFullScreen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportFullScreen(engine, connectionType, connectionSubType); 
        }

        public bool SupportKeepTabOpenedOnDisconnect(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportKeepTabOpenedOnDisconnect(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Returns a ConnectionLogCloseMode rather than a bool; SupportLogCloseExternal below is
        /// the matching query for external mode.
        /// </summary>
        public ConnectionLogCloseMode SupportLogCloseEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportLogCloseEmbedded(engine, connectionType, connectionSubType);
        }

        public ConnectionLogCloseMode SupportLogCloseExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportLogCloseExternal(engine, connectionType, connectionSubType); 
        }

        public bool SupportLogOff(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportLogOff(engine, connectionType, connectionSubType);
        }

        public bool SupportNavigateTo(ConnectionEngine engine, Connection connection)
        {
            return ConnectionTypeManager.SupportNavigateTo(engine, connection); 
        }

        public bool SupportNoConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportNoConsole(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Array overload that asks about several connections in one call; the array is passed as
        /// is, whether empty or null.
        /// </summary>
        public bool SupportNoCredentialLogon(ConnectionEngine engine, Connection[] connections)
        {
           return ConnectionTypeManager.SupportNoCredentialLogon(engine, connections); 
        }

        public bool SupportNoCredentialLogon(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportNoCredentialLogon(engine, connectionType, connectionSubType);
        }

        public bool SupportOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportOpen(engine, connectionType, connectionSubType);
        }

        public bool SupportReconnectEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportReconnectEmbedded(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Takes no engine and no subtype, only the type and an isExternal flag.
        /// </summary>
        public bool SupportSecureGatewayUsage(ConnectionType connectionType, bool isExternal)
        {
            return ConnectionTypeManager.SupportSecureGatewayUsage(connectionType, isExternal);
        }

        public bool SupportSessionRecording(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportSessionRecording(engine, connectionType, connectionSubType); 
        }

        public bool SupportUserSettings(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            return ConnectionTypeManager.SupportUserSettings(engine, connectionType, connectionSubType);
        }
    }
}
