/*
 * Keeps a fixed in-memory list of data-entry type descriptors and answers questions about
 * data-entry connections. It can create one for a given type, find the descriptor for a type and
 * subtype, choose the default open action and display mode, filter clipboard actions, and check
 * support. The static constructor fills the list before any member runs. Find first asks the
 * engine's own cache and otherwise clones the first matching list entry, loads the engine into the
 * clone and caches it on that engine. The Touch methods only build a message and write a log entry
 * through LogManager, returning early when the connection is null.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Manage RDM connection types that use the DataEntry connections.
    /// </summary>
    public static class DataEntryConnectionTypeManager
    {
        /// <summary>
        /// Template descriptors added by Load and not modified anywhere else in this class. Their
        /// order decides which one Find picks when several match. Callers of Find receive
        /// engine-loaded copies made by InjectEngine rather than these shared instances.
        /// </summary>
        private static readonly List<DataEntryConnectionTypeDescriptor> descriptors = new List<DataEntryConnectionTypeDescriptor>();

        /// <summary>
        /// Initializes the <see cref="DataEntryConnectionTypeManager"/> class.
        /// </summary>
        static DataEntryConnectionTypeManager()
        {
            // Because the static constructor runs before the first member access, Descriptors,
            // Find and IsSupported always see the filled list.
            Load();
        }

        /// <summary>
        /// Gets the available data entry connection type descriptors.
        /// </summary>
        public static DataEntryConnectionTypeDescriptor[] Descriptors => descriptors.ToArray();

        /// <summary>
        /// Create the connection instance matching the requested connection information.
        /// </summary>
        /// <param name="engine">The RDM engine, or <i>null</i> to use the current global engine.</param>
        /// <param name="connectionType">The data entry connection type.</param>
        /// <returns>The created connection.</returns>
        public static Connection CreateConnection(ConnectionEngine engine, DataEntryConnectionType connectionType)
        {
            // Creates a connection of ConnectionType.DataEntry through ConnectionManager; the two
            // boolean flags are passed through unchanged.
            var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.DataEntry, false, true);

            // Registers exactly one type info with an empty subtype, so the new entry is of the
            // requested type with no subtype. For Web, GetTypeID(Web, "") would give
            // "DataEntryWeb".
            connection.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo(connectionType, string.Empty));

            return connection;
        }

        /// <summary>
        /// Find the supported descriptor for the requested information.
        /// </summary>
        /// <param name="engine">The RDM engine, or <i>null</i> to use the current global engine.</param>
        /// <param name="connectionType">The data entry connection type.</param>
        /// <param name="connectionSubType">The data entry connection subtype.</param>
        /// <returns>The descriptor, or <i>null</i> if not found.</returns>
        public static DataEntryConnectionTypeDescriptor Find(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            // The local function captures connectionType and connectionSubType as variables, so
            // the null-to-empty replacement below also affects matching, even though the function
            // is declared before it.
            bool IsMatch(DataEntryConnectionTypeDescriptor descriptor) => descriptor.IsOfType(connectionType, connectionSubType);

            // Null and empty subtypes are treated alike, so both map to the same engine cache
            // entry and the same descriptor match.
            if (connectionSubType == null)
            {
                connectionSubType = string.Empty;
            }

            // With a null engine the cache lookup is skipped, so every call returns a freshly
            // cloned descriptor and nothing is cached.
            var descriptorFromEngine = engine?.Descriptor.FindDataEntryConnectionType(connectionType, connectionSubType);

            if (descriptorFromEngine != null)
            {
                return descriptorFromEngine;
            }

            // Walks the templates in Load order and stops at the first one whose IsOfType accepts
            // the pair.
            foreach (var descriptor in descriptors)
            {
                if (IsMatch(descriptor))
                {
                    // Clones the template and loads the engine into the clone, so engine-specific
                    // state goes into a per-engine instance rather than the shared list entry.
                    var engineDescriptor = InjectEngine(engine, descriptor);

                    // Caches the clone under the same type and normalized subtype. The next Find
                    // for that pair on this engine returns it from the lookup above without
                    // cloning again.
                    engine?.Descriptor.AddDataEntryConnectionType(connectionType, connectionSubType, engineDescriptor);

                    return engineDescriptor;
                }
            }

            // No template matched; IsSupported turns this null into false.
            return null;
        }

        /// <summary>
        /// Gets the data entry display mode using the preferences.
        /// </summary>
        /// <param name="displayMode">The connection display mode.</param>
        /// <returns>The applicable data entry display mode based on preferences.</returns>
        public static ConnectionDisplayMode GetDataEntryDisplayMode(ConnectionDisplayMode displayMode)
        {
            // A connection set explicitly to Popup or Embedded keeps that mode; only other values
            // defer to the user options.
            if (displayMode == ConnectionDisplayMode.Popup)
            {
                return ConnectionDisplayMode.Popup;
            }

            if (displayMode == ConnectionDisplayMode.Embedded)
            {
                return ConnectionDisplayMode.Embedded;
            }

            // Any other connection mode uses the DefaultDataEntryDisplayMode option. If that
            // option is neither Popup nor Embedded, the result falls back to Popup, so the method
            // only ever returns those two modes.
            switch (OptionManager.Options.DefaultDataEntryDisplayMode)
            {
                case ConnectionDisplayMode.Popup:
                    return ConnectionDisplayMode.Popup;

                case ConnectionDisplayMode.Embedded:
                    return ConnectionDisplayMode.Embedded;

                default:
                    return ConnectionDisplayMode.Popup;
            }
        }

        /// <summary>
        /// Gets the default open action of the given data entry connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The expected open mode action.</returns>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            // A null connection gets no action rather than an exception.
            if (connection == null)
            {
                return OpenConnectionMode.None;
            }

            var defaultAction = connection.DataEntry.DefaultAction;

            // An entry whose own action is None inherits the action from the user options.
            if (defaultAction == DefaultEntryAction.None)
            {
                defaultAction = OptionManager.Options.DefaultDataEntryAction;
            }

            // WiFi entries always open in the embedded browser. This is checked before the URL
            // validation below, so they need no main URL.
            if (connection.DataEntry.HasType(DataEntryConnectionType.WiFi))
            {
                return OpenConnectionMode.ConnectEmbeddedWebBrowser;
            }

            // Browser-style actions need something to browse, so these three are validated before
            // the switch.
            if (defaultAction == DefaultEntryAction.ViewWebBrowser ||
                defaultAction == DefaultEntryAction.ViewWebBrowserPopup ||
                defaultAction == DefaultEntryAction.ViewEmbedded)
            {
                // Because && binds tighter than ||, this reads (neither Web nor Email) or an empty
                // UrlMain. For example, an Email entry with a URL passes, while a Web entry
                // without a URL returns None.
                if (!connection.DataEntry.HasType(DataEntryConnectionType.Web) &&
                    !connection.DataEntry.HasType(DataEntryConnectionType.Email) ||
                    string.IsNullOrEmpty(connection.DataEntry.UrlMain))
                {
                    return OpenConnectionMode.None;
                }
            }

            switch (defaultAction)
            {
                // Reached only when both the entry and the options say None. A Web entry with a
                // main URL still opens; every other entry falls through to None.
                case DefaultEntryAction.None:
                {
                    if (connection.DataEntry.HasType(DataEntryConnectionType.Web) &&
                        !string.IsNullOrEmpty(connection.DataEntry.UrlMain))
                    {
                        // The browser is detached when the connection's display mode resolves to
                        // Popup through GetDataEntryDisplayMode.
                        bool detached = (GetDataEntryDisplayMode(connection.DisplayMode) == ConnectionDisplayMode.Popup);

                        return (detached ? OpenConnectionMode.ConnectWebBrowser : OpenConnectionMode.ConnectEmbeddedWebBrowser);
                    }

                    break;
                }
                case DefaultEntryAction.ViewWebBrowser:
                case DefaultEntryAction.ViewWebBrowserPopup:
                    {
                        // ViewWebBrowserPopup is always detached. ViewWebBrowser is detached only
                        // when the display mode resolves to Popup, so ViewWebBrowser on an
                        // Embedded connection gives ConnectEmbeddedWebBrowser.
                        bool detached = (defaultAction == DefaultEntryAction.ViewWebBrowserPopup ||
                                         GetDataEntryDisplayMode(connection.DisplayMode) == ConnectionDisplayMode.Popup);

                        return (detached ? OpenConnectionMode.ConnectWebBrowser : OpenConnectionMode.ConnectEmbeddedWebBrowser);
                    }

                case DefaultEntryAction.ViewEmbedded:
                    return OpenConnectionMode.ConnectEmbeddedWebBrowser;
                case DefaultEntryAction.ViewInPreview:
                    return OpenConnectionMode.ConnectToBootstrap;
                // Copy maps to copying the user name.
                case DefaultEntryAction.Copy:
                    return OpenConnectionMode.CopyUserName;
                // CopyAll and DoNothing have no open mode and fall through to None.
                case DefaultEntryAction.CopyAll:
                    break;
                case DefaultEntryAction.CopyPassword:
                    return OpenConnectionMode.CopyPassword;
                case DefaultEntryAction.CopyWebUrl:
                    return OpenConnectionMode.CopyWebUrl;
                case DefaultEntryAction.LogChangedDate:
                    return OpenConnectionMode.ConnectToLogsHistory;
                case DefaultEntryAction.DoNothing:
                    break;
            }

            // Any action without a mapping, including unlisted enum values, ends here as None.
            return OpenConnectionMode.None;
        }

        /// <summary>
        /// Get the custom actions for copy / paste of settings against the given context.
        /// </summary>
        /// <param name="engine">The RDM engine, or <i>null</i> to use the current global engine.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>Collection of custom actions.</returns>
        public static ConnectionCustomAction[] GetEnabledClipboardCustomAction(ConnectionEngine engine, Connection connection)
        {
            // The engine is passed by reference so the helper can set it before the descriptor
            // lookup and the IsEnabled checks use it.
            EngineCurrencyManager.AssertNotNull(ref engine);

            // A connection whose descriptor is missing or is not a data-entry descriptor yields an
            // empty array, never null.
            if (!(ConnectionTypeManager.GetDescriptor(engine, connection) is DataEntryConnectionTypeDescriptor descriptor))
            {
                return Array.Empty<ConnectionCustomAction>();
            }

            // Keeps only the clipboard actions whose IsEnabled accepts this engine and connection.
            return descriptor
                .ClipboardCustomActions
                .Where(connectionCustomAction => connectionCustomAction.IsEnabled(engine, connection))
                .ToArray();
        }

        /// <summary>
        /// Gets the "1:Host" Variable.
        /// </summary>
        public static string GetHost(ConnectionEngine engine, Connection connection)
        {
            // The engine argument is not used; the host comes only from the connection through
            // ConnectionBusinessHelper.
            return ConnectionBusinessHelper.GetDataEntryHost(connection);
        }

        /// <summary>
        /// Gets the "2:HostDomain" Variable.
        /// </summary>
        public static string GetHostDomain(Connection connection)
        {
            return ConnectionBusinessHelper.GetDataEntryHostDomain(connection);
        }

        /// <summary>
        /// Gets the "2:HostPassword" Variable.
        /// </summary>
        public static string GetHostPassword(Connection connection)
        {
            return ConnectionBusinessHelper.GetDataEntryHostPassword(connection);
        }

        /// <summary>
        /// Gets the "1:HostPort" Variable.
        /// </summary>
        public static int GetHostPort(Connection connection)
        {
            // The port is 0 whatever the connection.
            return 0;
        }

        /// <summary>
        /// Gets the "2:HostUserName" Variable.
        /// </summary>
        public static string GetHostUserName(Connection connection)
        {
            return ConnectionBusinessHelper.GetDataEntryHostUserName(connection);
        }

        /// <summary>
        /// Gets the "1:Host:Port" Variable.
        /// </summary>
        public static string GetHostWithPort(ConnectionEngine engine, Connection connection)
        {
            // Returns the host alone; no port is appended.
            return GetHost(engine, connection);
        }

        /// <summary>
        /// Gets the data entry type id from the given connection type and sub type.
        /// </summary>
        /// <param name="connectionType">The data entry connection type.</param>
        /// <param name="connectionSubType">The data entry connection sub type.</param>
        public static string GetTypeID(DataEntryConnectionType connectionType, string connectionSubType)
        {
            // The enum name and the subtype are concatenated without a separator. For example, Web
            // with "X" gives "DataEntryWebX", and Web with a null subtype gives "DataEntryWeb",
            // since interpolating null inserts nothing.
            return $"DataEntry{connectionType.ToString()}{connectionSubType}";
        }

        /// <summary>
        /// Indicate that the connection has the given data entry connection type.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="dataEntryConnectionType">The data entry type.</param>
        /// <returns><i>True</i> if the connection has the given type, otherwise <i>false</i>.</returns>
        public static bool HasType(Connection connection, DataEntryConnectionType dataEntryConnectionType)
        {
            // Null connections and connections of any other ConnectionType return false before
            // DataEntry is touched.
            if (connection == null)
            {
                return false;
            }

            if (connection.ConnectionType != ConnectionType.DataEntry)
            {
                return false;
            }

            return connection.DataEntry.HasType(dataEntryConnectionType);
        }

        /// <summary>
        /// Indicate that the data entry connection is supported.
        /// </summary>
        /// <param name="connection">The data entry connection.</param>
        /// <returns><i>True</i> if the data entry connection is supported, otherwise <i>false</i>.</returns>
        public static bool IsSupported(ConnectionEngine engine, DataEntryConnection connection)
        {
            // Every registered type info must be supported, and the first unsupported one ends the
            // loop with false. An empty ConnectionTypes list yields true.
            foreach (var info in connection.ConnectionTypes)
            {
                if (!IsSupported(engine, info.DataEntryConnectionType, info.SubConnectionType))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Indicate that the data entry connection of the given data entry type is supported.
        /// </summary>
        /// <param name="type">The data entry connection type.</param>
        /// <param name="subType">The data entry connection sub type.</param>
        /// <returns><i>True</i> if the data entry connection of the given data entry type is supported, otherwise <i>false</i>.</returns>
        public static bool IsSupported(ConnectionEngine engine, DataEntryConnectionType type, string subType)
        {
            // Find normalizes a null subtype and, given an engine, may clone and cache the
            // descriptor on it.
            var descriptor = Find(engine, type, subType);

            if (descriptor == null)
            {
                return false;
            }

            // A descriptor that exists may still be rejected by SupportManager, which has the
            // final say.
            return SupportManager.IsSupported(descriptor);
        }

        /// <summary>
        /// The null check comes before resolving the engine, so a null connection returns without
        /// touching the engine.
        /// </summary>
        public static void SuppliedLoginCredentials(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_SuppliedUsernamePasswordToWebLogin, prompt,
                ConnectionLogMessage.DataEntrySuppliedLoginCredentials);
        }
        public static void TouchAutoTyping(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string autoTypedPropertyName, string description, string username)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // The message is the auto-typing label, " - ", the property name, then "
            // [description]" when a description is given. For example, "Password" with "Form"
            // gives "<label> - Password [Form]".
            string message = UIResources.lblAutoTyping + " - " + autoTypedPropertyName;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryAutoTyping, username);
        }

        public static void TouchCopyConnectionString(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.ConnectionLogMessage_ConnectionStringViewed, prompt,
                ConnectionLogMessage.DataEntryCopyConnectionString);
        }

        /// <summary>
        /// Defaults to the DataEntryCopyCustomData log category, which callers can override. The
        /// label is substituted into the resource format string.
        /// </summary>
        public static void TouchCopyCustomData(ConnectionEngine engine, Connection connection, string customDataLabel, OpenSessionComment prompt = null, ConnectionLogMessage logMessage = ConnectionLogMessage.DataEntryCopyCustomData)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            LogManager.LogConnectionViewed(engine, connection, string.Format(BusinessResources.LogMessage_CopiedXToClipboard, customDataLabel), prompt,
                logMessage);
        }

        /// <summary>
        /// Unlike the methods above, the engine is not passed through EngineCurrencyManager here;
        /// it goes to LogManager as given.
        /// </summary>
        public static void TouchCopyDomain(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            if (connection == null)
            {
                return;
            }

            string message = BusinessResources.LogMessage_CopiedDomainToClipboard;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryCopyDomain, username);
        }

        public static void TouchCopyOneTimePassword(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            if (connection == null)
            {
                return;
            }

            // Same message pattern as the other copy methods: the resource text, plus "
            // [description]" only when the description is non-empty.
            string message = BusinessResources.LogMessage_CopiedOneTimePasswordToClipboard;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryCopyOneTimePassword, username);
        }


        
        /// <summary>
        /// The username is forwarded to the log entry. It stays null when the caller omits it.
        /// </summary>
        public static void TouchCopyPassword(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            if (connection == null)
            {
                return;
            }

            string message = BusinessResources.LogMessage_CopiedPasswordToClipboard;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryCopyPassword, username);
        }
        
        /// <summary>
        /// Serial copies are logged under the DataEntryCopyCustomData category.
        /// </summary>
        public static void TouchCopySerial(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_CopiedSerialToClipboard, prompt,
                ConnectionLogMessage.DataEntryCopyCustomData);
        }


        public static void TouchCopyUserName(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string description, string username = null)
        {
            if (connection == null)
            {
                return;
            }

            string message = BusinessResources.LogMessage_CopiedUsernameToClipboard;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryCopyUserName, username);
        }

        /// <summary>
        /// The engine is resolved before the null check here, unlike the other Touch methods. The
        /// credential is dereferenced without a check, so it must not be null.
        /// </summary>
        public static void TouchCredentialUsed(ConnectionEngine engine, Connection credential, Connection connection, CredentialRepositoryDestination destination, string description = "")
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null)
            {
                return;
            }

            // A credential entry used by itself is not logged.
            if (credential.ID == connection.ID)
            {
                return;
            }

            // Writes the entry into the credential's log, not the connection's. The text names the
            // connection and the localized destination and always ends with the description in
            // brackets, so an empty description leaves "[]".
            LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(credential, ConnectionManager.DataSourceID, credential.RepositoryID, string.Format(BusinessResources.LogMessage_UsedByConnectionXDestinationY, connection.Name, LocalizationManager.GetEnumText(destination)) + " [" + description + "]"), true);
        }

        public static void TouchExecuteTypingMacro(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.ConnectionLogMessage_TypingMacroExecuted, prompt,
                ConnectionLogMessage.DataEntryTypingMacroExecuted);
        }

        /// <summary>
        /// Logged under the DataEntryCopyCustomData category with the login-usage message.
        /// </summary>
        public static void TouchLoginCredentials(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_UsedUsernamePasswordForLogin, prompt,
                ConnectionLogMessage.DataEntryCopyCustomData);
        }

        /// <summary>
        /// Domain reads from PowerShell are logged with no prompt and under the
        /// DataEntryCopyCustomData category.
        /// </summary>
        public static void TouchRDMGetDomain(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_DomainWasReadInPowerShell, null,
                ConnectionLogMessage.DataEntryCopyCustomData);
        }

        /// <summary>
        /// Password reads from PowerShell use the DataEntryCopyPassword category.
        /// </summary>
        public static void TouchRDMGetPassword(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_PasswordWasReadInPowerShell, null,
                ConnectionLogMessage.DataEntryCopyPassword);
        }

        /// <summary>
        /// User name reads from PowerShell are logged under DataEntryCopyCustomData, not a
        /// user-name category.
        /// </summary>
        public static void TouchRDMGetUserName(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            LogManager.LogConnectionViewed(engine, connection, BusinessResources.LogMessage_UsernameWasReadInPowerShell, null,
                ConnectionLogMessage.DataEntryCopyCustomData);
        }

        /// <summary>
        /// Viewing a password is logged under the same DataEntryCopyPassword category as copying
        /// it.
        /// </summary>
        public static void TouchViewPassword(ConnectionEngine engine, Connection connection, OpenSessionComment prompt = null, string description = "", string username = null)
        {
            if (connection == null)
            {
                return;
            }

            string message = BusinessResources.ConnectionLogMessage_PasswordViewed;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryCopyPassword, username);
        }

        /// <summary>
        /// No username is forwarded to the log entry here, unlike TouchViewPassword.
        /// </summary>
        public static void TouchViewSensitiveData(ConnectionEngine engine, Connection connection, OpenSessionComment prompt = null, string description = "")
        {
            if (connection == null)
            {
                return;
            }

            string message = BusinessResources.ConnectionLogMessage_SensitiveDataViewed;

            if (!string.IsNullOrEmpty(description))
            {
                message += string.Format(" [{0}]", description);
            }

            LogManager.LogConnectionViewed(engine, connection, message, prompt,
                ConnectionLogMessage.DataEntryViewSensitiveData);
        }

        private static DataEntryConnectionTypeDescriptor InjectEngine(ConnectionEngine engine, DataEntryConnectionTypeDescriptor descriptor)
        {
            // NewInstance creates the object that receives the engine, so LoadEngine is not called
            // on the shared template.
            var engineDescriptor = (DataEntryConnectionTypeDescriptor)descriptor.NewInstance();

            engineDescriptor.LoadEngine(engine);

            return engineDescriptor;
        }

        /// <summary>
        /// Load all the descriptors.
        /// </summary>
        private static void Load()
        {
            // Adds 23 templates. Their order is the precedence Find uses when more than one
            // accepts a type and subtype.
            descriptors.Add(new DataEntryAlarmConnectionTypeDescriptor());
            descriptors.Add(new DataEntryBankConnectionTypeDescriptor());
            descriptors.Add(new DataEntryCreditCardConnectionTypeDescriptor());
            descriptors.Add(new DataEntryCredentialConnectionTypeDescriptor());
            descriptors.Add(new DataEntryDriverLicenseConnectionTypeDescriptor());
            descriptors.Add(new DataEntryOtherConnectionTypeDescriptor());
            descriptors.Add(new DataEntryDoorCodeConnectionTypeDescriptor());
            descriptors.Add(new DataEntryEmailAccountConnectionTypeDescriptor());
            descriptors.Add(new DataEntryIPListConnectionTypeDescriptor());
            descriptors.Add(new DataEntryITAssetConnectionTypeDescriptor());
            descriptors.Add(new DataEntryPassportConnectionTypeDescriptor());
            descriptors.Add(new DataEntrySafeDepositConnectionTypeDescriptor());
            descriptors.Add(new DataEntrySecureNoteConnectionTypeDescriptor());
            descriptors.Add(new DataEntryWebConnectionTypeDescriptor());
            descriptors.Add(new DataEntrySoftwareConnectionTypeDescriptor());
            descriptors.Add(new DataEntrySocialSecurityNumberConnectionTypeDescriptor());
            descriptors.Add(new DataEntryMembershipConnectionTypeDescriptor());
            descriptors.Add(new DataEntryWifiConnectionTypeDescriptor());
            descriptors.Add(new DataEntryCryptoColdStorageConnectionTypeDescriptor());
            descriptors.Add(new DataEntryDomainRegistrarConnectionTypeDescriptor());
            descriptors.Add(new DataEntryFireArmConnectionTypeDescriptor());
            descriptors.Add(new DataEntryInsuranceNumberConnectionTypeDescriptor());
            descriptors.Add(new DataEntryVehicleConnectionTypeDescriptor());
        }
    }
}
