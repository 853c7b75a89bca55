/*
 * Registry and dispatcher for connection types. The static constructor registers the built-in type
 * descriptors, each paired with a connector descriptor except one. The query and setter methods
 * send each call either to a type-specific manager (groups, credentials, data entries, documents,
 * contacts, PAM, VPN, session tools) or to the descriptor the engine finds for the connection's
 * type and sub-type. AddDescriptor appends to two shared lists and clears two cached lookups; the
 * model getters rebuild those lookups on demand and return the first registered match. Most
 * engine-based methods first pass the engine by reference to EngineCurrencyManager.AssertNotNull,
 * so they go on with whatever value that call leaves in the variable. When no descriptor is found,
 * most methods fall back to false, an empty string, 0 or null; the exceptions are noted at each
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.DataSource;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// All members are static and shared by the whole process. The registry is filled by the static
    /// constructor and can only grow afterwards through RegisterAddOn, since nothing in this class
    /// removes entries.
    /// </summary>
    public static class ConnectionTypeManager
    {
        /// <summary>
        /// Connector descriptors in registration order. AddDescriptor sets each one's Descriptor
        /// back-link before adding it, and this order decides which connector
        /// GetConnectionConnectorDescriptorModel returns when several match the same type.
        /// </summary>
        private static readonly List<ConnectionConnectorDescriptor> connectors = new List<ConnectionConnectorDescriptor>();
        /// <summary>
        /// Type descriptors in registration order, exposed as a copy through Descriptors and
        /// searched by GetConnectionTypeDescriptorModel.
        /// </summary>
        private static readonly List<ConnectionTypeDescriptor> descriptors = new List<ConnectionTypeDescriptor>();
        /// <summary>
        /// Groups connectors by their descriptor's ConnectionType. Null means not yet built or out
        /// of date: GetConnectionConnectorDescriptorModel rebuilds it, and AddDescriptor resets it
        /// to null whenever a connector is added.
        /// </summary>
        private static ILookup<ConnectionType, ConnectionConnectorDescriptor> descriptorConnectorsLookup;
        /// <summary>
        /// Groups type descriptors by ConnectionType. GetConnectionTypeDescriptorModel rebuilds it
        /// when null, and AddDescriptor resets it to null on every registration so later
        /// descriptors are included.
        /// </summary>
        private static ILookup<ConnectionType, ConnectionTypeDescriptor> descriptorsLookup;
        /// <summary>
        /// Kept from Load so its InstallationPathInfoList can be registered once add-ons are
        /// loaded. Only the plain RDP descriptor is held here, not the variants built for other
        /// connection types.
        /// </summary>
        private static RDPConnectionTypeDescriptor rdpConnectionTypeDescriptor;

        /// <summary>
        /// Any non-null connection whose type is not RDP can log off. For RDP, the live embedded
        /// view decides. A null connection always gives false because of the final null check.
        /// </summary>
        public static bool CanLogOff(Connection connection)
        {
            if (connection != null && connection.ConnectionType != ConnectionType.RDP)
            {
                return true;
            }

            var embeddedView = EmbeddedViewService.GetEmbeddedView(connection);
            // The property pattern fails when the view is null, so an RDP entry with no embedded
            // view, or with a view that is not connected, cannot log off.
            return connection != null && embeddedView is { IsRDP: true, Connected: true };
        }

        /// <summary>
        /// Returns false for a null connection. The checks run in a fixed order. The gateway tunnel
        /// type is accepted outright. Container-like types (data entries, credentials, contacts,
        /// groups, session tools, documents, VPN) are answered by their own managers from the
        /// matching sub-object. Every other type needs an engine descriptor that SupportService
        /// accepts.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.DaldevelGatewayTunnel)
            {
                return true;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.IsSupported(engine, connection.DataEntry);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.IsSupported(engine, connection.Credentials);
            }

            if (connection.ConnectionType == ConnectionType.Contact)
            {
                return ContactTypeManager.IsSupported(connection.MetaInformation);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.IsSupported(connection.GroupDetails);
            }

            if (connection.ConnectionType == ConnectionType.MacroScriptTool)
            {
                return SessionToolTypeManager.IsSupported(engine, connection.Tools);
            }

            if (connection.ConnectionType == ConnectionType.Document)
            {
                return DocumentTypeManager.IsSupported(engine, connection.Document);
            }

            if (connection.ConnectionType == ConnectionType.VPN)
            {
                return VPNManager.IsSupported(engine, connection.VPN);
            }

            // The null-conditional operator short-circuits the whole chain, so a null engine gives
            // a null descriptor and a false result rather than an exception.
            var des = engine?.Descriptor.FindConnectionTypeDescriptor(connection);
            return des != null && SupportService.IsSupported(des);
        }

        /// <summary>
        /// Type and sub-type form of the descriptor check, with none of the container shortcuts
        /// above. For example, asking about Group here goes through the engine's descriptor and
        /// SupportService instead of GroupConnectionTypeManager.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, ConnectionType type, string subType)
        {
            var des = engine?.Descriptor.FindConnectionTypeDescriptor(type, subType);
            return des != null && SupportService.IsSupported(des);
        }

        private static void LoadUnsupported()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the class is first used. Static field initializers
        /// run before this body, so both lists exist when Load starts adding to them.
        /// </summary>
        static ConnectionTypeManager()
        {
            Load();
            LoadUnsupported();
        }

        /// <summary>
        /// ToArray builds a new array on every read. Callers can change the returned array without
        /// affecting the registry, but each read copies the whole list.
        /// </summary>
        public static ConnectionConnectorDescriptor[] Connectors => connectors.ToArray();
        public static ConnectionTypeDescriptor[] Descriptors => descriptors.ToArray();

        /// <summary>
        /// Does nothing for a null result or a result without a connection. When
        /// OriginalConnectionID names an entry the engine can still find, that entry's type and
        /// sub-type choose the connector. For example, a result whose connection has type X but
        /// whose original entry has type Y sends AfterClose to Y's connector. If the lookup fails,
        /// the result connection's own type is used.
        /// </summary>
        public static void AfterClose(ConnectionEngine engine, ConnectionResult connectionResult)
        {
            if (connectionResult?.Connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            ConnectionType connectionType = connectionResult.Connection.ConnectionType;
            string connectionSubType = connectionResult.Connection.ConnectionSubType;

            if (!string.IsNullOrEmpty(connectionResult.OriginalConnectionID))
            {
                Connection origin = engine.FindConnection(connectionResult.OriginalConnectionID);

                if (origin != null)
                {
                    connectionType = origin.ConnectionType;
                    connectionSubType = origin.ConnectionSubType;
                }
            }

            // When no connector is registered for the chosen type, the call does nothing.
            FindConnector(engine, connectionType, connectionSubType)?.AfterClose(connectionResult);
        }

        /// <summary>
        /// Unlike AfterClose, there is no redirection to an original entry: the connection's own
        /// type and sub-type choose the connector. A null connection is ignored before the engine
        /// is checked.
        /// </summary>
        public static void AfterConnect(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            FindConnector(engine, connection.ConnectionType, connection.ConnectionSubType)?.AfterConnect(connection);
        }

        /// <summary>
        /// Contacts are not blocked for a global engine, unlike credentials, data entries,
        /// documents and sessions. The vault test desc?.ContactTypeEnabled == false is true only
        /// when a vault descriptor exists and turns contacts off. A missing vault descriptor leaves
        /// the decision to the descriptor scan.
        /// </summary>
        public static bool AreContactAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.ContactTypeEnabled == false)
            {
                return false;
            }

            // Needs at least one contact descriptor that is neither deprecated nor excluded for
            // this engine. Any over an empty list returns false.
            return ContactTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// Same shape as the contact check, with an early false for a global engine placed before
        /// the vault lookup.
        /// </summary>
        public static bool AreCredentialsAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (engine.IsGlobal)
            {
                return false;
            }

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.CredentialTypeEnabled == false)
            {
                return false;
            }

            return CredentialTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// Gated by the vault descriptor's InformationTypeEnabled flag; there is no flag named
        /// after data entries.
        /// </summary>
        public static bool AreDataEntriesAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (engine.IsGlobal)
            {
                return false;
            }

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.InformationTypeEnabled == false)
            {
                return false;
            }

            return DataEntryConnectionTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// Same gates as the credential check: global engine, then the vault's DocumentTypeEnabled
        /// flag, then a scan of non-deprecated, non-excluded document descriptors.
        /// </summary>
        public static bool AreDocumentsAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (engine.IsGlobal)
            {
                return false;
            }

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.DocumentTypeEnabled == false)
            {
                return false;
            }

            return DocumentTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// The group descriptor list is checked before the engine assertion, so a null or empty
        /// list returns false without touching the engine. There is no global-engine or vault-flag
        /// gate for folders.
        /// </summary>
        public static bool AreFoldersAvailable(ConnectionEngine engine)
        {
            if (ArrayUtils.IsNullOrEmpty(GroupConnectionTypeManager.Descriptors))
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            return GroupConnectionTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// Scans all of the engine's descriptors, not a manager's list. A descriptor counts only
        /// when it is not SyncProfile, not deprecated, a session type according to
        /// ConnectionDefinitionManager, not the gateway tunnel type, and not excluded for the
        /// engine. For example, an engine whose only non-deprecated session descriptor is the
        /// gateway tunnel reports false.
        /// </summary>
        public static bool AreSessionAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (engine.IsGlobal)
            {
                return false;
            }

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.SessionTypeEnabled == false)
            {
                return false;
            }

            return GetDescriptors(engine).Where(connectionTypeDescriptor => connectionTypeDescriptor.ConnectionType != ConnectionType.SyncProfile).
                Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated
                                                && ConnectionDefinitionManager.IsSessionType(connectionTypeDescriptor.ConnectionType)
                                                && connectionTypeDescriptor.ConnectionType != ConnectionType.DaldevelGatewayTunnel
                                                && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// There is no global-engine gate for session tools; only the vault's
        /// MacroScriptToolTypeEnabled flag and the descriptor scan apply.
        /// </summary>
        public static bool AreSessionScriptToolsAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.MacroScriptToolTypeEnabled == false)
            {
                return false;
            }

            return SessionToolTypeManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// A VPN descriptor also counts only when its Existing flag is false; none of the other
        /// availability checks applies that condition.
        /// </summary>
        public static bool AreVPNAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
            var desc = VaultContentTypeManager.Find(vaultType);

            if (desc?.VPNTypeEnabled == false)
            {
                return false;
            }

            return VPNManager.Descriptors.Any(connectionTypeDescriptor => !connectionTypeDescriptor.IsDeprecated && !connectionTypeDescriptor.Existing && !ConnectionManager.IsExcludedType(engine, connectionTypeDescriptor));
        }

        /// <summary>
        /// Needs a WebBrowser descriptor from the engine, a type that is not excluded, a non-global
        /// engine, and a vault descriptor that lists WebBrowser as supported.
        /// </summary>
        public static bool AreWebsiteAvailable(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var webDesc = engine.Descriptor.FindConnectionTypeDescriptor(ConnectionType.WebBrowser);

            if (webDesc == null)
            {
                return false;
            }

            if (!ConnectionManager.IsExcludedType(engine, webDesc) && !engine.IsGlobal)
            {
                var vaultType = VaultContentTypeManager.GetVaultContentType(engine);
                var desc = VaultContentTypeManager.Find(vaultType);

                // Unlike the other availability checks, a missing vault descriptor makes this
                // false, because null == true evaluates to false.
                return desc?.IsSupportedType(ConnectionType.WebBrowser) == true;
            }

            return false;
        }

        /// <summary>
        /// False for a null connection or for a type the engine has no descriptor for; otherwise
        /// the descriptor decides for this particular connection.
        /// </summary>
        public static bool CanCloseWithKillProcess(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return false;
            }

            return desc.CanCloseWithKillProcess(connection);
        }

        /// <summary>
        /// Falls back to a plain BaseConnectionOverride when the type is unknown or its descriptor
        /// reports no override support, so callers always receive an object, never null.
        /// </summary>
        public static BaseConnectionOverride CreateConnectionOverride(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (desc == null || 
                !desc.SupportConnectionOverrides)
            {
                return new BaseConnectionOverride();
            }

            return desc.CreateConnectionOverride();
        }

        /// <summary>
        /// Assert the engine and forward to the engine descriptor; the attribute points new code at
        /// that call.
        /// </summary>
        [Obsolete("Use engine.Descriptor.FindConnectionTypeDescriptor(connection)")]
        public static ConnectionTypeDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            return engine.Descriptor.FindConnectionTypeDescriptor(connection);
        }

        [Obsolete("Use engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType)")]
        public static ConnectionTypeDescriptor Find(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            return engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);
        }

        /// <summary>
        /// The connector comes from the engine's descriptor, not from the static connectors list,
        /// which is read only by the Connectors property and GetConnectionConnectorDescriptorModel.
        /// </summary>
        public static ConnectionConnectorDescriptor FindConnector(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            return engine.Descriptor.FindConnectionConnector(connectionType, connectionSubType);
        }

        /// <summary>
        /// Returns Undefined when no descriptor matches. There is no engine assertion here, so the
        /// engine is used exactly as passed.
        /// </summary>
        public static ConnectionCategory GetConnectionCategory(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            var descriptor = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);
            return descriptor?.ConnectionCategory ?? ConnectionCategory.Undefined;
        }

        /// <summary>
        /// Searches the static registry without any engine. The candidate group is chosen by
        /// ConnectionType, and the first connector in registration order whose descriptor's
        /// IsOfType accepts both type and sub-type wins. An unregistered type gives an empty group
        /// and a null result.
        /// </summary>
        public static ConnectionConnectorDescriptor GetConnectionConnectorDescriptorModel(ConnectionType connectionType, string connectionSubType)
        {
            // Rebuilt after AddDescriptor has cleared it. Connectors without a descriptor are
            // skipped because they have no type to be keyed by.
            if (descriptorConnectorsLookup == null)
            {
                descriptorConnectorsLookup = connectors
                    .Where(c => c.Descriptor != null)
                    .ToLookup(d => d.Descriptor.ConnectionType, g => g);
            }

            return descriptorConnectorsLookup[connectionType].FirstOrDefault(connectionTypeDescriptor => connectionTypeDescriptor.Descriptor?.IsOfType(connectionType, connectionSubType) ?? false);
        }

        /// <summary>
        /// Only credential and session-tool entries map to a root type. Every other type, and null,
        /// gives None.
        /// </summary>
        public static ConnectionRootType GetConnectionRootType(Connection connection)
        {
            if (connection == null)
            {
                return ConnectionRootType.None;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return ConnectionRootType.Credential;
            }

            if (connection.ConnectionType == ConnectionType.MacroScriptTool)
            {
                return ConnectionRootType.SessionTool;
            }

            return ConnectionRootType.None;
        }

        /// <summary>
        /// Credentials and groups use their own managers. Every other type asks the engine's
        /// descriptor, and an unknown type gives null.
        /// </summary>
        public static DataConnectionString GetConnectionString(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.GetConnectionString(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetConnectionString(engine, connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.GetConnectionString(connection);
        }

        /// <summary>
        /// Engine-free lookup in the static registry. It takes the group for the requested
        /// ConnectionType and returns the first descriptor, in registration order, whose IsOfType
        /// accepts the sub-type. Null when nothing matches.
        /// </summary>
        public static ConnectionTypeDescriptor GetConnectionTypeDescriptorModel(ConnectionType connectionType, string connectionSubType)
        {
            if (descriptorsLookup == null)
            {
                descriptorsLookup = descriptors.ToLookup(d => d.ConnectionType, g => g);
            }

            return descriptorsLookup[connectionType].FirstOrDefault(connectionTypeDescriptor => connectionTypeDescriptor.IsOfType(connectionType, connectionSubType));
        }

        /// <summary>
        /// Maps the global DefaultSessionAction option to an open mode. The connection is checked
        /// only for null and does not affect the choice. HostConsole maps to ConsoleAlt, and any
        /// unlisted value falls back to Default.
        /// </summary>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.None;
            }

            var defaultMode = OptionManager.Options.DefaultSessionAction;

            switch (defaultMode)
            {
                case DefaultEntryAction.Default:
                {
                    return OpenConnectionMode.Default;
                }
                case DefaultEntryAction.Credential:
                {
                    return OpenConnectionMode.Credential;
                }
                case DefaultEntryAction.HostConsole:
                {
                    return OpenConnectionMode.ConsoleAlt;
                }
                case DefaultEntryAction.HistoryDialog:
                {
                    return OpenConnectionMode.HistoryDialog;
                }
                default:
                {
                    return OpenConnectionMode.Default;
                }
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when the engine has no descriptor for the type.
        /// </summary>
        public static string GetDefaultOS(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (desc == null)
            {
                return string.Empty;
            }
            
            return desc.DefaultOS;
        }

        /// <summary>
        /// The as cast gives null for any other IConnectionEngine implementation, and the overload
        /// below turns that into 0.
        /// </summary>
        public static int GetDefaultPort(IConnectionEngine engine, Connection connection)
        {
            return GetDefaultPort(engine as ConnectionEngine, connection);
        }

        /// <summary>
        /// This overload checks the engine itself instead of asserting it, and returns 0 when the
        /// engine, the connection or the descriptor is missing.
        /// </summary>
        public static int GetDefaultPort(ConnectionEngine engine, Connection connection)
        {
            if (engine == null || connection == null)
            {
                return 0;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return 0;
            }

            return desc.GetDefaultPort(connection);
        }

        /// <summary>
        /// Same mapping as GetDefaultAction, but it reads the separate DefaultVPNAction option, so
        /// sessions and VPNs can default to different modes.
        /// </summary>
        public static OpenConnectionMode GetDefaultVPNAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.None;
            }

            var defaultMode = OptionManager.Options.DefaultVPNAction;

            switch (defaultMode)
            {
                case DefaultEntryAction.Default:
                {
                    return OpenConnectionMode.Default;
                }
                case DefaultEntryAction.Credential:
                {
                    return OpenConnectionMode.Credential;
                }
                case DefaultEntryAction.HostConsole:
                {
                    return OpenConnectionMode.ConsoleAlt;
                }
                case DefaultEntryAction.HistoryDialog:
                {
                    return OpenConnectionMode.HistoryDialog;
                }
                default:
                {
                    return OpenConnectionMode.Default;
                }
            }
        }

        /// <summary>
        /// Container-like types are resolved through their own managers, using the type and
        /// sub-type stored on the inner sub-object; the top-level type only says which container
        /// the entry is. If the manager returns null, or the type has no case here, the engine's
        /// descriptor for the connection is used.
        /// </summary>
        public static BaseConnectionTypeDescriptor GetDescriptor(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            BaseConnectionTypeDescriptor typeDescriptor = null;

            switch (connection.ConnectionType)
            {
                case ConnectionType.DataEntry:
                {
                    // Only the first element of ConnectionTypeInfos chooses the descriptor. An
                    // empty array returns null at once, skipping the engine fallback at the end.
                    if (connection.DataEntry.ConnectionTypeInfos.Length == 0)
                    {
                        return null;
                    }

                    typeDescriptor = DataEntryConnectionTypeManager.Find(engine,
                        connection.DataEntry.ConnectionTypeInfos[0].DataEntryConnectionType,
                        connection.DataEntry.ConnectionTypeInfos[0].SubConnectionType);

                    break;
                }
                case ConnectionType.Group:
                {
                    typeDescriptor = GroupConnectionTypeManager.Find(connection.GroupDetails.GroupType,
                        connection.GroupDetails.ConnectionSubType);

                    break;
                }
                case ConnectionType.Credential:
                {
                    typeDescriptor = CredentialTypeManager.Find(engine,
                        connection.Credentials.CredentialType,
                        connection.Credentials.ConnectionSubType);

                    break;
                }
                case ConnectionType.Contact:
                {
                    typeDescriptor = ContactTypeManager.Find(connection.MetaInformation.ContactType,
                        connection.MetaInformation.ConnectionSubType);

                    break;
                }
                case ConnectionType.MacroScriptTool:
                {
                    typeDescriptor = SessionToolTypeManager.Find(engine,
                        connection.Tools.ConnectionType,
                        connection.Tools.ConnectionSubType);

                    break;
                }
                case ConnectionType.Document:
                {
                    typeDescriptor = DocumentTypeManager.Find(engine,
                        connection.Document.DocumentType,
                        connection.Document.ConnectionSubType);

                    break;
                }

                case ConnectionType.PamProfile:
                {
                    // The PAM managers take the whole connection instead of a type and sub-type
                    // pair.
                    typeDescriptor = PamTypeManager.Find(engine, connection);

                    break;
                }
                case ConnectionType.PamProvider:
                {
                    typeDescriptor = PamProviderTypeManager.Find(engine, connection);

                    break;
                }
                case ConnectionType.SyncProfile:
                {
                    typeDescriptor = SyncTypeManager.Find(engine,
                        connection.Sync.SyncType,
                        connection.Sync.ConnectionSubType);

                    break;
                }
            }

            return typeDescriptor ?? engine.Descriptor.FindConnectionTypeDescriptor(connection);
        }

        /// <summary>
        /// Returns the engine's descriptor set, not the static registry. AreSessionAvailable scans
        /// this set.
        /// </summary>
        public static ConnectionTypeDescriptor[] GetDescriptors(ConnectionEngine engine)
        {
            return engine.Descriptor.GetConnectionDescriptors();
        }

        /// <summary>
        /// -1 means no port. Web-browser entries use the source port of their first port forward;
        /// for example, forwards with source ports 8080 and 9090 give 8080. Every other type
        /// returns HostPort as stored, with no descriptor lookup.
        /// </summary>
        public static int GetDynamicPort(Connection connection)
        {
            if (connection == null)
            {
                return -1;
            }

            if (connection.ConnectionType == ConnectionType.WebBrowser)
            {
                if (ArrayUtils.IsNullOrEmpty(connection.Terminal.PortForwards))
                {
                    return -1;
                }

                return connection.Terminal.PortForwards[0].SourcePort;
            }

            return connection.HostPort;
        }

        public static string GetHost(ConnectionEngine engine, Connection connection, bool resolve = false)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // When the host comes from somewhere other than a direct connection, HostTypeManager
            // supplies it for every connection type, ahead of the group and data-entry handling.
            // Only the first item of its tuple is used, and null becomes an empty string.
            if (connection.HostSourceMode != HostSourceMode.DirectConnection)
            {
                var host = HostTypeManager.GetHost(engine, connection, resolve).Item1;

                return host ?? string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHost(connection) ?? string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHost(engine, connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHost(connection);
        }

        /// <summary>
        /// Fills the CredentialInfo passed in, or a new one, and returns it; a null connection
        /// returns it unchanged. Most branches call ActionService.ResolvePasswords before reading
        /// password fields. The credential branch does so only after a resolver has been obtained.
        /// </summary>
        public static CredentialInfo GetHostCredentialInfo(ConnectionEngine engine, Connection connection, Connection owner, CredentialResolveParameters resolveParameters, OpenConnectionParameter openConnectionParameters = null, CredentialInfo result = null)
        {
            result ??= new CredentialInfo();

            if (connection == null)
            {
                return result;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                result.UserName = DataEntryConnectionTypeManager.GetHostUserName(connection);
                result.Domain = DataEntryConnectionTypeManager.GetHostDomain(connection);
                result.Password = DataEntryConnectionTypeManager.GetHostPassword(connection);

                // OTP details are added only when the data entry carries the OTP type. The out
                // value from GetOTPInfo is discarded.
                if (connection.DataEntry.HasType(DataEntryConnectionType.OTP))
                {
                    var otpInfo = OtpHelper.GetOTPInfo(engine, connection, null, out _, resolveParameters, false);

                    result.FromOTPInfo(otpInfo);
                }
            }
            else if (connection.ConnectionType == ConnectionType.Group)
            {
                ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                // Group values are turned into empty strings when null, so none of the three
                // fields is left null in this branch.
                result.UserName = GroupConnectionTypeManager.GetHostUserName(connection) ?? string.Empty;
                result.Domain = GroupConnectionTypeManager.GetHostDomain(connection) ?? string.Empty;
                result.Password = GroupConnectionTypeManager.GetHostPassword(connection) ?? string.Empty;
            }
            else if (connection.ConnectionType == ConnectionType.Credential)
            {
                // Three outcomes. A resolving mode runs the full resolver with the owner and
                // forces Resolved mode. An Undefined credential that prompts for a password has
                // its stored fields, OTP settings included, copied straight into the result. An
                // Undefined credential that does not prompt is resolved with a Custom destination
                // and no owner. Any other credential type in a non-resolving mode leaves the
                // result as it came in.
                CredentialResolver resolver = null;

                if (CredentialTypeManager.IsResolving(resolveParameters.CredentialResolveMode))
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, owner, new CredentialResolveParameters(resolveParameters, connection) { CredentialResolveMode = CredentialResolveMode.Resolved }, true, openConnectionParameters);
                }
                else if (connection.Credentials.CredentialType == CredentialResolverConnectionType.Undefined)
                {
                    if (connection.Credentials.PromptForPassword)
                    {
                        result.UserName = connection.Credentials.UserName;
                        result.Domain = connection.Credentials.Domain;
                        result.Password = connection.Credentials.Password;
                        result.OTPAccountName = connection.Credentials.OTPQRCodeAccountName;
                        result.OTPApplicationName = connection.Credentials.OTPQRCodeApplicationName;
                        result.OTPKey = connection.Credentials.OTPKey;                       
                        result.OTPTimeStep = connection.Credentials.OTPTimeStep;
                        // OtpHelper converts the stored code size and hash algorithm into the
                        // types CredentialInfo uses.
                        result.OTPCodeSize = OtpHelper.FromOTPCodeSize(connection.Credentials.OTPCodeSize);
                        result.OTPHashAlgorithm = OtpHelper.FromOTPHashAlgorithm(connection.Credentials.OTPHashAlgorithm);
                    }
                    else
                    {
                        resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(resolveParameters, connection) { CredentialResolveMode = CredentialResolveMode.Resolved, Destination = CredentialRepositoryDestination.Custom }, false, openConnectionParameters);
                    }
                }

                // Skipped on the copy-stored-fields path, which leaves the resolver null;
                // ResolvePasswords therefore runs only when the values come from a resolver.
                if (resolver != null)
                {
                    ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                    result.UserName = resolver.UserName;
                    result.Domain = resolver.Domain;
                    result.Password = resolver.Password;
                    result.Description = resolver.Description;
                    result.UPN = resolver.UPN;
                    result.CanUseInsecure = resolver.CanUseInsecure;
                    result.CanUsePassword = resolver.CanUsePassword;
                    result.CanViewPassword = resolver.CanViewPassword;
                    result.FromOTPInfo(resolver.OTPInfo);
                }
            }
            else if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                // Called without openConnectionParameters, unlike the other branches.
                ActionService.ResolvePasswords(engine, connection);

                result.UserName = PamProviderTypeManager.GetHostUserName(engine, connection);
                result.Domain = string.Empty;  // no domain for PAM
                result.Password = PamProviderTypeManager.GetHostPassword(engine, connection);
            }
            else
            {
                // An unknown type leaves the result untouched. Otherwise the password is always
                // read in Resolved mode, whatever resolveParameters says, and OTP info is attached
                // for every such type.
                var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

                if (desc != null)
                {
                    ActionService.ResolvePasswords(engine, connection, openConnectionParameters);

                    result.UserName = desc.GetHostUserName(connection);
                    result.Domain = desc.GetHostDomain(connection);

                    result.Password = desc.GetHostPassword(connection, CredentialResolveMode.Resolved);

                    var otpInfo = OtpHelper.GetOTPInfo(engine, connection, null, out _, resolveParameters, false);

                    result.FromOTPInfo(otpInfo);
                }
            }

            return result;
        }

        /// <summary>
        /// For credential entries, resolving=true takes the domain from the resolver. With
        /// resolving=false, only Undefined credentials get an answer: a prompting one returns its
        /// stored domain, and any other one is resolved anyway. Other credential types then return
        /// an empty string, as does a resolver with a null domain.
        /// </summary>
        public static string GetHostDomain(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostDomain(connection) ?? string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostDomain(connection);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;

                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, false);
                }

                if (!resolving && connection.Credentials.CredentialType == CredentialResolverConnectionType.Undefined)
                {
                    if (connection.Credentials.PromptForPassword)
                    {
                        return connection.Credentials.Domain;
                    }

                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, false);
                }

                if (resolver?.Domain != null)
                {
                    return resolver.Domain;
                }

                return string.Empty;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostDomain(connection);
        }

        /// <summary>
        /// Same routing as GetHost for direct connections, with no HostSourceMode branch, ending in
        /// the descriptor's GetHostExtended.
        /// </summary>
        public static string GetHostExtended(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHost(connection) ?? string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHost(engine, connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostExtended(connection);
        }

        /// <summary>
        /// Groups and data entries return their host-with-port form here, the same calls that
        /// GetHostWithPort makes for them; other types use the descriptor's GetHostFull.
        /// </summary>
        public static string GetHostFull(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostWithPort(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostWithPort(engine, connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostFull(connection);
        }

        /// <summary>
        /// Reports whether the entry, or the credential chain it points to, is set to prompt. The
        /// order is: a credential dynamic value means no prompt; any explicit prompt flag, or a
        /// credential ID equal to the empty-GUID string, means a prompt; credential entries ask
        /// their resolver; static IDs build a matching resolver; any other ID is looked up as a
        /// stored entry and checked recursively.
        /// </summary>
        public static bool GetHostHasPromptForCredentials(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // Checked first, so a dynamic value wins even over PromptCredentials being set.
            if (!string.IsNullOrEmpty(connection.CredentialDynamicValue))
            {
                return false;
            }

            // Any single condition is enough. For example, PromptCredentials false but
            // Credentials.PromptForPassword true still returns true.
            if (connection.PromptCredentials ||
                connection.Credentials.PromptForCredential ||
                connection.Credentials.PromptForPassword ||
                connection.CredentialConnectionID == GuidExtensions.EmptyGuidString)
            {
                return true;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                var resolver = CredentialTypeManager.GetResolver(engine, connection.Credentials);
                return resolver?.HasPromptForCredentials(connection) ?? false;
            }

            bool isDataEntry = connection.ConnectionType == ConnectionType.DataEntry;

            // Data entries keep their credential reference on the DataEntry sub-object; every
            // other type uses the connection's own field.
            var credentialConnectionId = isDataEntry
                ? connection.DataEntry.CredentialConnectionID
                : connection.CredentialConnectionID;

            // Static IDs are matched to resolver objects instead of being looked up as stored
            // entries. An ID that passes IsStaticCredentialID but has no case below leaves the
            // resolver null, so the method returns false.
            if (Connection.IsStaticCredentialID(credentialConnectionId))
            {
                CredentialResolver resolver = null;

                switch (credentialConnectionId)
                {
                    case "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA":
                        resolver = CredentialTypeManager.GetResolver(engine, connection.Credentials);
                        break;

                    case "9F3C3BCF-068A-4927-B996-CA52154CAE3B":
                        resolver = new CredentialMyPersonalCredentialResolver(engine, connection.Credentials);
                        break;

                    case "245A4245-48E7-4DF5-9C4C-11861D8E1F81":
                        resolver = new CredentialPersonalCredentialResolver(engine, connection.Credentials);
                        break;

                    case "B87B29D9-9239-4D7B-86D8-9B53DCD3BA9F":
                        resolver = new CredentialNoneResolver(engine, connection.Credentials);
                        break;

                    case "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF":
                        resolver = new CredentialInheritedResolver(engine, connection.Credentials);
                        break;

                    case "E2CC9029-CA3A-4308-BA54-16D5029BC8ED":
                        resolver = new CredentialParentResolver(engine, connection.Credentials);
                        break;

                    // Returns false for data entries. Otherwise, when the connection's own
                    // credential field holds this ID, the private vault is searched by name using
                    // CredentialPrivateVaultSearchString with variables replaced, restricted to
                    // credential entries. The found ID, or an empty string, is written into
                    // PersonalConnectionID, so this check changes the connection.
                    case "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC":
                    {
                        if (isDataEntry)
                        {
                            return false;
                        }

                        if (connection.CredentialConnectionID == "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC")
                        {
                            connection.PersonalConnectionID = PrivateConnectionManager.FindConnectionIDByName(engine, new PrivateVaultSearchParameter() { SearchString = VariableManager.ReplaceVariables(engine, connection.CredentialPrivateVaultSearchString, connection), ConnectionTypes = new[] { ConnectionType.Credential } })?.GetConnectionID(false, false, false) ?? string.Empty;
                        }

                        // An empty string and the empty-GUID string both mean no personal entry,
                        // which counts as a prompt.
                        if (connection.PersonalConnectionID == GuidExtensions.EmptyGuidString || string.IsNullOrEmpty(connection.PersonalConnectionID))
                        {
                            return true;
                        }  
                         
                        resolver = new CredentialPersonalCredentialResolver(engine, connection.Credentials);
                        break;
                    }
                    case "56EDBCA3-E76A-457B-8F6A-6B78F3D084CE":
                        resolver = new CredentialPAMCredentialResolver(engine, connection.Credentials);
                        break;

                    case "0BCD4B51-1E29-4FCF-9B01-15684E1FA033":
                        resolver = new CredentialMyPrivilegedAccountResolver(engine, connection.Credentials);
                        break;

                    case "96F36952-FA6D-42DF-BB25-3316A9CD9498":
                        resolver = new CredentialLinkedHostCredentialResolver(engine, connection.Credentials);
                        break;

                }

                // A null resolver, left by an unmatched static ID, gives false.
                return resolver?.HasPromptForCredentials(connection) ?? false;
            }

            // Any other ID is treated as a reference to a stored entry; a reference that finds
            // nothing means no prompt.
            var (dataSource, storedConnection) = engine.FindConnectionEx(credentialConnectionId);

            if (storedConnection == null)
            {
                return false;
            }

            // A group whose credential reference points back at the group itself returns true here
            // instead of recursing into the same entry.
            if (connection.IsGroupType())
            {
                if (storedConnection.ID.Equals(connection.ID))
                {
                    return true;
                }
            }

            // Recurses on the referenced entry, using the data source returned with it. Chains
            // such as entry, then credential, then credential are followed until one of the rules
            // above decides.
            return GetHostHasPromptForCredentials(dataSource, storedConnection);
        }

        /// <summary>
        /// Uses the engine's descriptor with no engine assertion; null for a null connection or an
        /// unknown type.
        /// </summary>
        public static OTPInfo GetHostOTP(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.GetHostOTP(connection);
        }

        /// <summary>
        /// Contacts, groups, data entries and PAM providers are answered by their own managers
        /// before the engine is asserted.
        /// </summary>
        public static string GetHostPassword(ConnectionEngine engine, Connection connection, CredentialResolveMode resolveMode = CredentialResolveMode.Resolved)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.Contact)
            {
                return ContactTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostPassword(connection);
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.GetHostPassword(engine, connection);
            }

            // If resolveMode counts as resolving, the full resolver runs. Otherwise a password is
            // resolved only for types other than Script that support password history and do not
            // prompt for a password; all other cases give an empty string. For example, a
            // prompting credential read without resolving returns empty here, while GetHostDomain
            // would return the stored domain.
            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;
                bool isResolving = CredentialTypeManager.IsResolving(resolveMode);

                EngineCurrencyManager.AssertNotNull(ref engine);

                if (isResolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, true);
                }

                if (!isResolving
                   && connection.Credentials.CredentialType != CredentialResolverConnectionType.Script
                   && CredentialTypeManager.SupportPasswordHistory(connection.Credentials.CredentialType)
                   && !connection.Credentials.PromptForPassword)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, false);
                }

                if (resolver?.Password != null)
                {
                    return resolver.Password;
                }

                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            // The caller's resolveMode is passed on to the descriptor, whereas
            // GetHostCredentialInfo always asks for Resolved.
            return desc.GetHostPassword(connection, resolveMode);
        }

        /// <summary>
        /// Returns 0 for a null connection but -1 when the engine has no descriptor for the type;
        /// data entries use their own manager.
        /// </summary>
        public static int GetHostPort(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return 0;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostPort(connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return -1;
            }

            return desc.GetHostPort(connection);
        }

        /// <summary>
        /// A null engine or connection returns an empty string without any assertion. Direct
        /// connections reuse GetHost. Otherwise PrepareHost runs on the object returned by
        /// connection.Copy, not on the passed connection, and the host name is extracted from that
        /// object.
        /// </summary>
        public static string GetHostResolved(ConnectionEngine engine, Connection connection)
        {
            if (connection == null || engine == null)
            {
                return string.Empty;
            }

            if (connection.HostSourceMode == HostSourceMode.DirectConnection)
            {
                return GetHost(engine, connection);
            }

            var connectionCopy = connection.Copy(null);

            HostTypeManager.PrepareHost(engine, connectionCopy, null, true);

            return ConnectionManager.ExtractHostName(engine, connectionCopy, false);
        }

        /// <summary>
        /// Descriptor-only lookup with no container special cases; an empty string when the type is
        /// unknown.
        /// </summary>
        public static string GetHostUrl(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostUrl(connection);
        }

        /// <summary>
        /// Same shape as GetHostUrl, but it reads the descriptor's main URL.
        /// </summary>
        public static string GetHostUrlMain(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostUrlMain(connection);
        }

        /// <summary>
        /// Asserts the engine before the null check, unlike most getters. Credential handling
        /// mirrors GetHostDomain: resolving uses the resolver; otherwise only Undefined credentials
        /// answer, with the stored user name when prompting and a resolved one when not, and other
        /// types return empty.
        /// </summary>
        public static string GetHostUserName(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null)
            {
                return string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostUserName(connection);
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostUserName(connection) ?? string.Empty;
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.GetHostUserName(engine, connection);
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialResolver resolver = null;

                if (resolving)
                {
                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, false);
                }

                if (!resolving && connection.Credentials.CredentialType == CredentialResolverConnectionType.Undefined)
                {
                    if (connection.Credentials.PromptForPassword)
                    {
                        return connection.Credentials.UserName;
                    }

                    resolver = CredentialTypeManager.ResolveCredentials(engine, connection, null, new CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.Custom }, false);
                }

                if (resolver?.UserName != null)
                {
                    return resolver.UserName;
                }

                return string.Empty;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostUserName(connection);
        }

        /// <summary>
        /// Groups and data entries use their managers' host-with-port form; other types ask the
        /// descriptor, and an unknown type gives an empty string.
        /// </summary>
        public static string GetHostWithPort(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.GetHostWithPort(connection);
            }

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return DataEntryConnectionTypeManager.GetHostWithPort(engine, connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetHostWithPort(connection);
        }

        /// <summary>
        /// Trims whitespace from the descriptor's parameter. For example, " /admin " becomes
        /// "/admin", and a whitespace-only value trims to an empty string. Null, empty or
        /// unknown-type cases also give an empty string.
        /// </summary>
        public static string GetParameterValue(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            var p = desc.GetParameter(connection);

            if (!string.IsNullOrEmpty(p))
            {
                return p.Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Credentials read the key through CredentialTypeManager; other types go through the
        /// descriptor, and an unknown type gives null.
        /// </summary>
        public static DataPrivateKey GetPrivateKey(ConnectionEngine engine, Connection connection, bool resolving = true)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return CredentialTypeManager.GetPrivateKey(connection);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.GetPrivateKey(connection);
        }

        /// <summary>
        /// Return a string created by ConnectionType and ConnectionSubType
        /// </summary>
        /// <param name="connection">The Connection</param>
        public static string GetTypeID(Connection connection)
        {
            // A null connection gives an empty ID rather than one built from default values.
            if (connection == null)
            {
                return string.Empty;
            }

            return GetTypeID(connection.ConnectionType, connection.ConnectionSubType);
        }

        /// <summary>
        /// Return a string created by ConnectionType and ConnectionSubType
        /// </summary>
        /// <param name="connectionType">Type of the connection.</param>
        /// <param name="connectionSubType">Type of the connection sub.</param>
        public static string GetTypeID(ConnectionType connectionType, string connectionSubType)
        {
            // The type name and sub-type are joined with no separator. RDP with no sub-type gives
            // "RDP", and VNC with sub-type "Abc" gives "VNCAbc". A null or empty sub-type gives
            // just the enum name.
            if (String.IsNullOrEmpty(connectionSubType))
            {
                return connectionType.ToString();
            }

            return connectionType.ToString() + connectionSubType;
        }

        /// <summary>
        /// Return Name of Connection Type.
        /// </summary>
        /// <param name="engine">The Engine</param>
        /// <param name="connection">The Connection</param>
        /// <returns>Name of Connection Type</returns>
        public static string GetTypeName(ConnectionEngine engine, Connection connection)
        {
            // Uses GetDescriptor, so container types are named by their inner type's descriptor
            // when one is found. A null connection makes GetDescriptor return null, which gives an
            // empty name.
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = GetDescriptor(engine, connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.TypeName(connection);
        }

        /// <summary>
        /// Data entries return DataEntry.UrlMain directly, with no descriptor; other types use the
        /// descriptor's GetUrl.
        /// </summary>
        public static string GetUrl(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.DataEntry)
            {
                return connection.DataEntry.UrlMain;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return string.Empty;
            }

            return desc.GetUrl(connection);
        }

        /// <summary>
        /// EnableWebBrowserExtension forces FillCredential whatever mode is stored. Otherwise a
        /// stored Default is replaced by the engine-wide default from WebBrowserManager, and any
        /// other mode is returned as is.
        /// </summary>
        public static WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine, WebConnection webConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (webConnection.EnableWebBrowserExtension)
            {
                return WebBrowserExtensionMode.FillCredential;
            }

            return webConnection.WebBrowserExtensionMode == WebBrowserExtensionMode.Default
                ? WebBrowserManager.GetDefaultWebBrowserExtensionMode(engine)
                : webConnection.WebBrowserExtensionMode;
        }

        /// <summary>
        /// For data entries the enable flag works the other way: off gives None, and only when it
        /// is on is the stored mode returned, or the engine default in place of Default.
        /// </summary>
        public static WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine, DataEntryConnection dataEntryConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (!dataEntryConnection.WebEnableWebBrowserExtension)
            {
                return WebBrowserExtensionMode.None;
            }

            var value = dataEntryConnection.WebBrowserExtensionMode;

            return value == WebBrowserExtensionMode.Default 
                ? WebBrowserManager.GetDefaultWebBrowserExtensionMode(engine) : value;
        }

        public static bool IsPlatformSupported(ConnectionType connectionType, string connectionSubType)
        {
            return true;
        }

        /// <summary>
        /// A null connection gives false, but an unknown type gives true, the opposite of most
        /// descriptor lookups here.
        /// </summary>
        public static bool PrepareCustomOpen(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            if (desc == null)
            {
                return true;
            }

            return desc.PrepareCustomOpen(connection);
        }

        /// <summary>
        /// Returns null for a null add-on or one whose AddOnID is Guid.Empty. Otherwise the add-on
        /// is wrapped in a descriptor with IsAddOn set and registered with a new add-on connector
        /// through AddDescriptor, which clears both cached lookups. Registering the same add-on
        /// twice adds a second entry, and the model getters return whichever matches first.
        /// </summary>
        public static AddOnConnectionTypeDescriptor RegisterAddOn(ISessionAddOn sessionAddOn, bool isAddOn)
        {
            if (sessionAddOn == null || sessionAddOn.AddOnID == Guid.Empty)
            {
                return null;
            }

            var descriptor = new AddOnConnectionTypeDescriptor(sessionAddOn) { IsAddOn = isAddOn };

            AddDescriptor(descriptor, new AddOnConnectionConnectorDescriptor());

            return descriptor;
        }

        /// <summary>
        /// Credentials and groups are written through their own managers and return early; for
        /// other types, an unknown type makes the call do nothing.
        /// </summary>
        public static void SetConnectionString(ConnectionEngine engine, Connection connection, DataConnectionString connectionString)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialTypeManager.SetConnectionString(connection, connectionString);
                return;
            }

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetConnectionString(connection, connectionString);
                return;
            }
            
            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetConnectionString(connection, connectionString);
        }

        /// <summary>
        /// Expects a non-null connection, because its type is read first. Groups are handled before
        /// the engine assertion; for other types, a missing descriptor makes the call do nothing.
        /// </summary>
        public static void SetHost(ConnectionEngine engine, Connection connection, string host)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHost(connection, host);
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHost(connection, host);
        }

        /// <summary>
        /// Finds the descriptor by type and sub-type instead of passing the connection object, as
        /// the other setters do.
        /// </summary>
        public static void SetHostDomain(ConnectionEngine engine, Connection connection, string domain)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostDomain(connection, domain);
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection.ConnectionType, connection.ConnectionSubType);

            desc?.SetHostDomain(connection, domain);
        }

        /// <summary>
        /// Groups are written through SetHostWithPort, the same call the group branch of
        /// SetHostWithPort makes.
        /// </summary>
        public static void SetHostFull(ConnectionEngine engine, Connection connection, string host)
        {
            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostWithPort(connection, host);
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostFull(connection, host);
        }

        /// <summary>
        /// A null otpInfo is ignored, but only after the engine assertion. There is no group or
        /// credential routing; only the descriptor is used.
        /// </summary>
        public static void SetHostOTP(ConnectionEngine engine, Connection connection, OTPInfo otpInfo)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (otpInfo == null)
            {
                return;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostOTP(connection, otpInfo);
        }

        /// <summary>
        /// Converts the secure string to a plain string through StringUtils and reuses the string
        /// overload.
        /// </summary>
        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, System.Security.SecureString password)
        {
            return SetHostPassword(engine, connection, StringUtils.FromSecureString(password));
        }

        /// <summary>
        /// Returns the bool from the group manager, the PAM provider manager or the descriptor, and
        /// false when no descriptor exists.
        /// </summary>
        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, string password)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return GroupConnectionTypeManager.SetHostPassword(connection, password);
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                return PamProviderTypeManager.SetHostPassword(engine, connection, password);
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.SetHostPassword(connection, password) ?? false;
        }

        /// <summary>
        /// Descriptor-only setter: an unknown type makes the call do nothing.
        /// </summary>
        public static void SetHostPort(ConnectionEngine engine, Connection connection, int port)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostPort(connection, port);
        }

        /// <summary>
        /// Descriptor-only setter, like SetHostPort.
        /// </summary>
        public static void SetHostUrl(ConnectionEngine engine, Connection connection, string url)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostUrl(connection, url);
        }

        /// <summary>
        /// Groups and PAM providers go through their own managers; other types use the descriptor,
        /// and an unknown type makes the call do nothing.
        /// </summary>
        public static void SetHostUserName(ConnectionEngine engine, Connection connection, string userName)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostUserName(connection, userName);
                return;
            }

            if (connection.ConnectionType == ConnectionType.PamProvider)
            {
                PamProviderTypeManager.SetHostUserName(engine, connection, userName);
                return;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostUserName(connection, userName);
        }

        /// <summary>
        /// Asserts the engine before the group branch, whereas SetHost and SetHostFull handle
        /// groups first.
        /// </summary>
        public static void SetHostWithPort(ConnectionEngine engine, Connection connection, string host)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                GroupConnectionTypeManager.SetHostWithPort(connection, host);
                return;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetHostWithPort(connection, host);
        }

        /// <summary>
        /// The engine is asserted even when the connection turns out to be null. Credentials store
        /// the key through CredentialTypeManager.
        /// </summary>
        public static void SetPrivateKey(ConnectionEngine engine, Connection connection, DataPrivateKey privateKey)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null)
            {
                return;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                CredentialTypeManager.SetPrivateKey(connection, privateKey);
                return;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            desc?.SetPrivateKey(connection, privateKey);
        }

        /// <summary>
        /// The flag readers from here on mostly share one shape: assert the engine, find the
        /// descriptor by type and sub-type, and return its flag, or false when no descriptor
        /// exists.
        /// </summary>
        public static bool SupportAfterDisconnectEvent(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportAfterDisconnectEvent ?? false;
        }

        /// <summary>
        /// Needs no engine. Documents, and credentials of the SSHCertificateManagement type, are
        /// the only entries that return true.
        /// </summary>
        public static bool SupportAttachedDocument(Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.Document)
            {
                return true;
            }

            if (connection.ConnectionType == ConnectionType.Credential
                && connection.Credentials.CredentialType == CredentialResolverConnectionType.SSHCertificateManagement)
            {
                return true;
            }

            return false;
        }

        public static bool SupportBatchEdit(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportBatchEdit ?? false;
        }

        /// <summary>
        /// Groups support connection strings only for one GroupConnectionType value, and
        /// credentials only for the ConnectionString credential type; other types ask the
        /// descriptor.
        /// </summary>
        public static bool SupportConnectionString(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection.ConnectionType == ConnectionType.Group)
            {
                return connection.GroupDetails.GroupType == GroupConnectionType.SqlServer;
            }

            if (connection.ConnectionType == ConnectionType.Credential)
            {
                return connection.Credentials.CredentialType == CredentialResolverConnectionType.ConnectionString;
            }

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.SupportConnectionString ?? false;
        }

        public static bool SupportConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportConsole ?? false;
        }

        public static bool SupportCredentialRepository(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportCredentialRepository ?? false;
        }

        public static bool SupportCredentials(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportCredentials ?? false;
        }

        public static bool SupportCustomOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportCustomOpen ?? false;
        }

        /// <summary>
        /// Documents are delegated to DocumentTypeManager; other types use the overload below with
        /// the connection's SubMode.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.Document)
            {
                return DocumentTypeManager.SupportEmbedded(engine, connection);
            }

            return SupportEmbedded(engine, connection.ConnectionType, connection.ConnectionSubType, connection.SubMode);
        }

        /// <summary>
        /// A positive subMode asks the descriptor about that sub-mode instead of reading the
        /// general SupportEmbedded flag. For example, subMode 2 calls SupportEmbeddedInSubMode(2),
        /// while 0 or a negative value reads the flag.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (subMode > 0)
            {
                return desc?.SupportEmbeddedInSubMode(subMode) ?? false;
            }

            return desc?.SupportEmbedded ?? false;
        }

        public static bool SupportExternal(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType == ConnectionType.Document)
            {
                return DocumentTypeManager.SupportExternal(engine, connection);
            }

            return SupportExternal(engine, connection.ConnectionType, connection.ConnectionSubType, connection.SubMode);
        }

        /// <summary>
        /// Same sub-mode rule as the embedded check: a positive subMode uses
        /// SupportExternalInSubMode, otherwise the SupportExternal flag.
        /// </summary>
        public static bool SupportExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, int subMode)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (subMode > 0)
            {
                return desc?.SupportExternalInSubMode(subMode) ?? false;
            }

            return desc?.SupportExternal ?? false;
        }

        /// <summary>
        /// Needs both the descriptor's general SupportLogoff flag and its per-connection
        /// SupportForceLogOff answer; a missing descriptor gives false.
        /// </summary>
        public static bool SupportForceLogOff(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.SupportLogoff == true && desc.SupportForceLogOff(connection);
        }

        public static bool SupportFullScreen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);
            return desc?.SupportFullscreen ?? false;
        }

        public static bool SupportHostRepository(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportHostRepository ?? false;
        }

        public static bool SupportKeepTabOpenedOnDisconnect(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);
            return desc?.SupportKeepTabOpenedOnDisconnect ?? false;
        }

        public static bool SupportLinkableVPN(ConnectionEngine engine, Connection connection, VPNApplication? application = null)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.SupportLinkableVPN(connection, application) ?? false;
        }

        /// <summary>
        /// None when the type is unknown or cannot be embedded; otherwise the descriptor's embedded
        /// log-close mode.
        /// </summary>
        public static ConnectionLogCloseMode SupportLogCloseEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (desc == null)
            {
                return ConnectionLogCloseMode.None;
            }

            if (!desc.SupportEmbedded)
            {
                return ConnectionLogCloseMode.None;
            }

            return desc.SupportLogCloseEmbedded;
        }

        /// <summary>
        /// None when the type is unknown or cannot run externally; otherwise the descriptor's
        /// external log-close mode.
        /// </summary>
        public static ConnectionLogCloseMode SupportLogCloseExternal(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            if (desc == null)
            {
                return ConnectionLogCloseMode.None;
            }

            if (!desc.SupportExternal)
            {
                return ConnectionLogCloseMode.None;
            }

            return desc.SupportLogCloseExternal;
        }

        public static bool SupportLogOff(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportLogoff ?? false;
        }

        public static bool SupportNavigateTo(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connection);

            return desc?.SupportNavigateTo ?? false;
        }

        public static bool SupportNetworkScan(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportNetworkScan ?? false;
        }

        public static bool SupportNoConsole(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportNoConsole ?? false;
        }

        public static bool SupportNoCredentialLogon(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportNoCredentialLogon ?? false;
        }

        /// <summary>
        /// Every connection must support it. A null array gives false, but an empty array gives
        /// true because the loop has nothing to reject.
        /// </summary>
        public static bool SupportNoCredentialLogon(ConnectionEngine engine, Connection[] connections)
        {
            if (connections == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            foreach (var connection in connections)
            {
                if (!SupportNoCredentialLogon(engine, connection.ConnectionType, connection.ConnectionSubType))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool SupportOpen(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportOpen ?? false;
        }

        public static bool SupportParentHypervisorHost(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportParentHypervisorHost == true;
        }

        /// <summary>
        /// Unlike the other flag readers, an unknown type counts as supporting ping. The connection
        /// argument is not consulted.
        /// </summary>
        public static bool SupportPing(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc == null || desc.SupportPing;
        }

        public static bool SupportPreConnect(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportPreConnect ?? false;
        }

        public static bool SupportReconnectEmbedded(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportReconnectEmbedded ?? false;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this returns true whenever the PAM data source's
        /// IsAdvancedPowerShellSettingsSupported flag is set, whatever the entry. Otherwise the
        /// entry must not have the DefaultPAMPowerShellSettingsId ID and must not be a root, group,
        /// PAM, PAM provider or PAM script configuration type.
        /// </summary>
        public static bool SupportsAdvancedPowershellSettings(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            return connection.ID != HubPamSubDataSource.DefaultPAMPowerShellSettingsId && 
                   (!connection.IsRootType() && 
                   !connection.IsGroupType() && 
                   !connection.IsPamType() && 
                   !connection.IsPamProviderType() && 
                   !connection.IsPamScriptConfigurationType())
                   || engine.DataSource.Pam.IsAdvancedPowerShellSettingsSupported;
        }

        /// <summary>
        /// Needs no engine or descriptor. Groups, the gateway tunnel, RDP and VNC are allowed both
        /// embedded and external. Web browser, SSH shell, Telnet, FTPNative and SFTP are allowed
        /// only when not external. Every other type returns false.
        /// </summary>
        public static bool SupportSecureGatewayUsage(ConnectionType connectionType, bool isExternal)
        {
            switch (connectionType)
            {
                case ConnectionType.Group:
                case ConnectionType.DaldevelGatewayTunnel:
                case ConnectionType.RDP:
                case ConnectionType.VNC:
                {
                    return true;
                }
                case ConnectionType.WebBrowser:
                case ConnectionType.SSHShell:
                case ConnectionType.Telnet:
                case ConnectionType.FTPNative:
                case ConnectionType.SFTP:
                {
                    return !isExternal;
                }
                default:
                {
                    return false;
                }
            }
        }

        public static bool SupportSessionRecording(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            // One VNC sub-type string is refused before the descriptor's flag is read. The
            // comparison is exact and case-sensitive, so a sub-type that differs only in case
            // falls through to the descriptor.
            if (connectionType == ConnectionType.VNC && connectionSubType == "UltraVNC")
            {
                return false;
            }

            return desc?.SupportSessionRecording ?? false;
        }

        /// <summary>
        /// Data entries and groups support user settings without any engine check. Other types
        /// support them exactly when their descriptor supports connection overrides.
        /// </summary>
        public static bool SupportUserSettings(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            if (connectionType == ConnectionType.DataEntry)
            {
                return true;
            }

            if (connectionType == ConnectionType.Group)
            {
                return true;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var desc = engine.Descriptor.FindConnectionTypeDescriptor(connectionType, connectionSubType);

            return desc?.SupportConnectionOverrides ?? false;
        }

        /// <summary>
        /// Descriptors that are not core descriptors are returned unchanged. For a core descriptor,
        /// LoadEngine runs on the object returned by NewInstance rather than on the passed
        /// descriptor, and that object is what the caller receives.
        /// </summary>
        internal static ConnectionTypeDescriptor ApplyEngine(ConnectionEngine engine, ConnectionTypeDescriptor descriptor)
        {
            if (!(descriptor is ConnectionTypeCoreDescriptor connectionTypeCoreDescriptor))
            {
                return descriptor;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            connectionTypeCoreDescriptor = (ConnectionTypeCoreDescriptor)connectionTypeCoreDescriptor.NewInstance();
            connectionTypeCoreDescriptor.LoadEngine(engine);

            return connectionTypeCoreDescriptor;
        }

        /// <summary>
        /// Appends the descriptor and clears the descriptor lookup so the next model lookup
        /// rebuilds it. A null connector registers the descriptor alone. Otherwise the connector's
        /// Descriptor back-link is set before the connector is listed;
        /// GetConnectionConnectorDescriptorModel needs that link both to key the connector and to
        /// match it.
        /// </summary>
        private static void AddDescriptor(ConnectionTypeDescriptor descriptor, ConnectionConnectorDescriptor connectorDescriptor)
        {
            descriptors.Add(descriptor);
            descriptorsLookup = null;

            if (connectorDescriptor == null)
            {
                return;
            }

            connectorDescriptor.Descriptor = descriptor;
            connectors.Add(connectorDescriptor);
            descriptorConnectorsLookup = null;
        }

        /// <summary>
        /// Registration order matters because both model getters return the first match within a
        /// type group. The same RDP descriptor class is registered three times, once plainly and
        /// once each for RDPConfigured and RemoteDesktop, and each gets its own connector.
        /// </summary>
        private static void Load()
        {
            rdpConnectionTypeDescriptor = new RDPConnectionTypeDescriptor();

            AddDescriptor(rdpConnectionTypeDescriptor, new RDPConnectionConnectorDescriptor());
            AddDescriptor(new RDPConnectionTypeDescriptor(ConnectionType.RDPConfigured), new RDPConnectionConnectorDescriptor());
            AddDescriptor(new RDPConnectionTypeDescriptor(ConnectionType.RemoteDesktop), new RDPConnectionConnectorDescriptor());
            AddDescriptor(new VNCConnectionTypeDescriptor(), new VNCConnectionConnectorDescriptor());
            AddDescriptor(new AppleRemoteDesktopConnectionTypeDescriptor(), new AppleRemoteDesktopConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustAdminSessionConnectionTypeDescriptor(), new BeyondTrustAdminSessionConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustPasswordSafeConnectionTypeDescriptor(), new BeyondTrustPasswordSafeConnectionConnectorDescriptor());
            AddDescriptor(new BeyondTrustPasswordSafeConsoleConnectionTypeDescriptor(), new BeyondTrustPasswordSafeConsoleConnectionConnectorDescriptor());
            AddDescriptor(new CommandLineConnectionTypeDescriptor(), new CommandLineConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkDashboardConnectionTypeDescriptor(), new CyberArkDashboardConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkPSMConnectionTypeDescriptor(), new CyberArkPSMConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkPSMProxyConnectionTypeDescriptor(), new CyberArkPSMProxyConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkSIAConnectionTypeDescriptor(), new CyberArkSiaConnectionConnectorDescriptor());
            AddDescriptor(new CyberArkJumpConnectionTypeDescriptor(), new CyberArkJumpConnectionConnectorDescriptor());
            AddDescriptor(new DVLSPamDashboardConnectionTypeDescriptor(), new DVLSPamDashboardConnectionConnectorDescriptor());
            AddDescriptor(new WebBrowserConnectionTypeDescriptor(), new WebBrowserConnectionConnectorDescriptor());
            AddDescriptor(new TeamViewerConnectionTypeDescriptor(), new TeamViewerConnectionConnectorDescriptor());
            AddDescriptor(new LogMeInConnectionTypeDescriptor(), new LogMeInConnectionConnectorDescriptor());
            AddDescriptor(new CitrixWebConnectionTypeDescriptor(), new CitrixWebConnectionConnectorDescriptor());
            AddDescriptor(new PuttyConnectionTypeDescriptor(), new PuttyConnectionConnectorDescriptor());
            AddDescriptor(new FtpConnectionTypeDescriptor(), new FtpConnectionConnectorDescriptor());
            AddDescriptor(new CitrixConnectionTypeDescriptor(), new CitrixConnectionConnectorDescriptor());
            AddDescriptor(new VirtualPCConnectionTypeDescriptor(), new VirtualPCConnectionConnectorDescriptor());
            AddDescriptor(new WindowsVirtualPCConnectionTypeDescriptor(), new WindowsVirtualPCConnectionConnectorDescriptor());
            AddDescriptor(new VMwareConnectionTypeDescriptor(), new VMwareConnectionConnectorDescriptor());
            AddDescriptor(new MsSQLServerConsoleConnectionTypeDescriptor(), new MsSQLServerConsoleConnectionConnectorDescriptor());
            AddDescriptor(new AIAssistantConnectionTypeDescriptor(), new AIAssistantConnectionConnectorDescriptor());
            AddDescriptor(new HyperVConsoleConnectionTypeDescriptor(), new HyperVConsoleConnectionConnectorDescriptor());
            AddDescriptor(new XenServerConsoleConnectionTypeDescriptor(), new XenServerConsoleConnectionConnectorDescriptor());
            AddDescriptor(new VMwareConsoleConnectionTypeDescriptor(), new VMwareConsoleConnectionConnectorDescriptor());
            AddDescriptor(new HostConnectionTypeDescriptor(), new HostConnectionConnectorDescriptor());
            AddDescriptor(new GatewayConnectionTypeDescriptor(), new GatewayConnectionConnectorDescriptor());
            AddDescriptor(new XWindowConnectionTypeDescriptor(), new XWindowConnectionConnectorDescriptor());
            AddDescriptor(new DamewareConnectionTypeDescriptor(), new DamewareConnectionConnectorDescriptor());
            AddDescriptor(new RadminConnectionTypeDescriptor(), new RadminConnectionConnectorDescriptor());
            AddDescriptor(new PCAnywhereConnectionTypeDescriptor(), new PCAnywhereConnectionConnectorDescriptor());
            // Deprecated types get a DeprecatedConnectionConnectorDescriptor, and each call
            // creates a separate instance. A shared instance would have its Descriptor back-link
            // overwritten by every later AddDescriptor call.
            AddDescriptor(new RemoteAssistanceConnectionTypeDescriptor(), new DeprecatedConnectionConnectorDescriptor());
            AddDescriptor(new VPNConnectionTypeDescriptor(), new VPNConnectionConnectorDescriptor());
            AddDescriptor(new VirtualBoxConnectionTypeDescriptor(), new VirtualBoxConnectionConnectorDescriptor());
            AddDescriptor(new GroupTypeDescriptor(), new GroupConnectorDescriptor());
            AddDescriptor(new RootTypeDescriptor(), new RootConnectorDescriptor());
            AddDescriptor(new CredentialTypeDescriptor(), new CredentialConnectorDescriptor());
            AddDescriptor(new ConnectionDocumentTypeDescriptor(), new ConnectionDocumentConnectorDescriptor());
            AddDescriptor(new ContactDescriptor(), new ContactConnectorDescriptor());
            AddDescriptor(new DataEntryDescriptor(), new DataEntryConnectorDescriptor());
            AddDescriptor(new HpRGSConnectionTypeDescriptor(), new HpRGSConnectionConnectorDescriptor());
            AddDescriptor(new DropBoxExplorerConnectionTypeDescriptor(), new DropBoxExplorerConnectionConnectorDescriptor());
            AddDescriptor(new S3ConnectionTypeDescriptor(), new S3ConnectionConnectorDescriptor());
            AddDescriptor(new DataReportConnectionTypeDescriptor(), new DataReportConnectionConnectorDescriptor());
            AddDescriptor(new DatabaseConnectionTypeDescriptor(), new DatabaseConnectionConnectorDescriptor());
            AddDescriptor(new InventoryReportConnectionTypeDescriptor(), new InventoryReportConnectionConnectorDescriptor());
            AddDescriptor(new ITermConnectionTypeDescriptor(), new ITermConnectionConnectorDescriptor());
            AddDescriptor(new JumpDesktopConnectionTypeDescriptor(), new JumpDesktopConnectionConnectorDescriptor());
            AddDescriptor(new PowerShellConnectionTypeDescriptor(), new PowerShellConnectionConnectorDescriptor());
            AddDescriptor(new EntraIDConsoleConnectionTypeDescriptor(), new EntraIDConsoleConnectionConnectorDescriptor());
            AddDescriptor(new ProxmoxConsoleConnectionTypeDescriptor(), new ProxmoxConsoleConnectionConnectorDescriptor());
            AddDescriptor(new GoogleWorkspaceConnectionTypeDescriptor(), new GoogleWorkspaceConnectionConnectorDescriptor());
            AddDescriptor(new IntelAMTConnectionTypeDescriptor(), new IntelAMTConnectionConnectorDescriptor());
            AddDescriptor(new AzureConnectionTypeDescriptor(), new AzureConnectionConnectorDescriptor());
            AddDescriptor(new ScreenConnectConnectionTypeDescriptor(), new ScreenConnectConnectionConnectorDescriptor());
            AddDescriptor(new AzureTableStorageConnectionTypeDescriptor(), new AzureTableStorageConnectionConnectorDescriptor());
            AddDescriptor(new AwsConsoleConnectionTypeDescriptor(), new AwsConsoleConnectionConnectorDescriptor());
            AddDescriptor(new OneDriveExplorerConnectionTypeDescriptor(), new OneDriveExplorerConnectionConnectorDescriptor());
            AddDescriptor(new SNMPReportConnectionTypeDescriptor(), new SNMPReportConnectionConnectorDescriptor());
            AddDescriptor(new SessionToolDescriptor(), new SessionToolConnectorDescriptor());
            AddDescriptor(new ActiveDirectoryConsoleConnectionTypeDescriptor(), new ActiveDirectoryConsoleConnectionConnectorDescriptor());
            AddDescriptor(new ConnectionSyncTypeDescriptor(), new ConnectionSyncConnectorDescriptor());
            AddDescriptor(new PlayListConnectionTypeDescriptor(), new PlayListConnectionConnectorDescriptor());
            AddDescriptor(new TerminalConsoleConnectionTypeDescriptor(), new TerminalConsoleConnectionConnectorDescriptor());
            AddDescriptor(new SpiceworksConnectionTypeDescriptor(), new DeprecatedConnectionConnectorDescriptor());
            AddDescriptor(new ShortcutConnectionTypeDescriptor(), new ShortcutConnectionConnectorDescriptor());
            AddDescriptor(new SplunkConnectionTypeDescriptor(), new SplunkConnectionConnectorDescriptor());
            AddDescriptor(new NativePortForwardConnectionTypeDescriptor(), new NativePortForwardConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshTunnelConnectionTypeDescriptor(), new NativeSshTunnelConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshShellConnectionTypeDescriptor(), new NativeSshShellConnectionConnectorDescriptor());
            AddDescriptor(new NativeTelnetConnectionTypeDescriptor(), new NativeTelnetConnectionConnectorDescriptor());
            AddDescriptor(new NativeSshKeyDashboardConnectionTypeDescriptor(), new NativeSshKeyDashboardConnectionConnectorDescriptor());
            AddDescriptor(new NativeSerialConnectionTypeDescriptor(), new NativeSerialConnectionConnectorDescriptor());
            AddDescriptor(new NativeFtpConnectionTypeDescriptor(), new NativeFtpConnectionConnectorDescriptor());
            AddDescriptor(new NativeTftpConnectionTypeDescriptor(), new NativeTftpConnectionConnectorDescriptor());
            AddDescriptor(new NativeScpConnectionTypeDescriptor(), new NativeScpConnectionConnectorDescriptor());
            AddDescriptor(new NativeSftpConnectionTypeDescriptor(), new NativeSftpConnectionConnectorDescriptor());
            AddDescriptor(new DataSourceConnectionTypeDescriptor(), new DataSourceConnectionConnectorDescriptor());
            AddDescriptor(new IDracConnectionTypeDescriptor(), new IDracConnectionConnectorDescriptor());
            AddDescriptor(new ILOConnectionTypeDescriptor(), new ILOConnectionConnectorDescriptor());
            AddDescriptor(new WebDavConnectionTypeDescriptor(), new WebDavConnectionConnectorDescriptor());
            AddDescriptor(new ProxyTunnelConnectionTypeDescriptor(), new ProxyTunnelConnectionConnectorDescriptor());
            AddDescriptor(new GoToAssistConnectionTypeDescriptor(), new DeprecatedConnectionConnectorDescriptor());
            AddDescriptor(new GoogleDriveConnectionTypeDescriptor(), new GoogleDriveConnectionConnectorDescriptor());
            AddDescriptor(new SmartFolderConnectionTypeDescriptor(), new SmartFolderConnectionConnectorDescriptor());
            AddDescriptor(new RepositoryConnectionTypeDescriptor(), new RepositoryConnectionConnectorDescriptor());
            AddDescriptor(new AzureBlobStorageConnectionTypeDescriptor(), new AzureBlobStorageConnectionConnectorDescriptor());
            AddDescriptor(new FileExplorerConnectionTypeDescriptor(), new FileExplorerConnectionConnectorDescriptor());
            AddDescriptor(new VMwareVmrcConnectionTypeDescriptor(), new VMwareVmrcConnectionConnectorDescriptor());
            AddDescriptor(new RDGatewayConsoleConnectionTypeDescriptor(), new RDGatewayConsoleConnectionConnectorDescriptor());
            AddDescriptor(new PamConnectionTypeDescriptor(), new PamConnectionConnectorDescriptor());
            AddDescriptor(new SMBConnectionTypeDescriptor(), new SMBConnectionConnectorDescriptor());
            AddDescriptor(new DaldevelGatewayTunnelConnectionTypeDescriptor(), new DaldevelGatewayTunnelConnectionConnectorDescriptor());
            // Registered without a connector, so it appears in Descriptors but not in Connectors
            // or the connector lookup.
            AddDescriptor(new TemplateGroupConnectionTypeDescriptor(), null);
            AddDescriptor(new ScriptDashboardConnectionTypeDescriptor(), new ScriptDashboardConnectionConnectorDescriptor());
            AddDescriptor(new SplashtopDashboardConnectionTypeDescriptor(), new SplashtopDashboardConnectionConnectorDescriptor());
            AddDescriptor(new TN5250ConnectionTypeDescriptor(), new TN5250ConnectionConnectorDescriptor());

            // Runs only after every built-in descriptor above has been registered.
            AddOnManager.Load();

            // Uses the RDP descriptor kept at the start of Load to register its installation paths
            // globally.
            InstallationPathManager.RegisterGlobalInstallationPaths(rdpConnectionTypeDescriptor.InstallationPathInfoList);
        }
    }
}
