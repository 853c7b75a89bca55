/*
 * Runs the quick-connect flow. It builds a temporary dynamic connection from a
 * QuickConnectParameter, fills in its host, credentials, name, RDP gateway and VPN gateway
 * settings, opens it, and then records the host in most-recent-first history lists that are saved
 * with the options. When such a connection closes, ShowQuickConnectClosePrompt asks what to do, or
 * reuses a remembered answer, and ProcessQuickConnectCloseAction passes that answer to a routine
 * that saves a cloned, non-temporary copy, optionally moving its credentials into their own entry.
 * State is shared through OptionManager.Options and OptionManager.OptionExtension, which Add and
 * the close prompt both change and save.
 */
using Daldevel.RemoteDesktopManager.AvaloniaUI;
using Daldevel.RemoteDesktopManager.AvaloniaUI.ViewModels;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    public static class QuickConnectManager
    {
        /// <summary>
        /// Records a host in two parallel most-recent-first lists: Options.QuickConnect holds host
        /// strings and OptionExtension.QuickConnectDetails holds the host with its quick-connect
        /// type. Each list is capped at twice QuickConnectMaxItem. For example, with a max of 5, an
        /// 11th entry drops the oldest one and leaves 10.
        /// </summary>
        public static void Add(QuickConnectParameter parameter)
        {
            string host = parameter.HostName;

            // A null, empty or whitespace-only host is not recorded; NullToEmpty sends a null host
            // to the same empty check.
            if (string.IsNullOrEmpty(StringUtils.NullToEmpty(host)?.Trim()))
                return;

            // A max below 1 turns history off, so nothing is changed or saved.
            if (OptionManager.Options.QuickConnectMaxItem < 1)
                return;

            // Removing before inserting at index 0 moves a repeated host to the front instead of
            // adding a duplicate. This Remove uses the list's default string equality, whereas the
            // detail list below matches hosts ignoring case.
            OptionManager.Options.QuickConnect.Remove(host);
            OptionManager.Options.QuickConnect.Insert(0, host);

            // Entries are trimmed from the end, so the oldest ones go first.
            while (OptionManager.Options.QuickConnect.Count > OptionManager.Options.QuickConnectMaxItem * 2)
            {
                OptionManager.Options.QuickConnect.RemoveAt(OptionManager.Options.QuickConnect.Count - 1);
            }

            // The match ignores case, so "Server1" replaces the detail stored for "server1", and
            // the new detail keeps the latest quick-connect type.
            var existing = OptionManager.OptionExtension.QuickConnectDetails.FirstOrDefault(d => string.Equals(d.Host, host, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                OptionManager.OptionExtension.QuickConnectDetails.Remove(existing);
            }

            var detail = new QuickConnectDetail(host, parameter.QuickConnectType);
            OptionManager.OptionExtension.QuickConnectDetails.Insert(0, detail);

            while (OptionManager.OptionExtension.QuickConnectDetails.Count > OptionManager.Options.QuickConnectMaxItem * 2)
            {
                OptionManager.OptionExtension.QuickConnectDetails.RemoveAt(OptionManager.OptionExtension.QuickConnectDetails.Count - 1);
            }

            OptionManager.SaveOptions(false);
        }

        /// <summary>
        /// Appends one template entry per built-in type, in the order RDP, ARD, VNC, web browser,
        /// SSH. A null list is ignored; the engine goes through EngineCurrencyManager.AssertNotNull
        /// by reference before that check.
        /// </summary>
        public static void AddQuickConnectTemplates(ConnectionEngine engine, List<Connection> templates)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (templates == null)
                return;

            AddQuickConnectTemplate(engine, templates, ConnectionType.RDP);
            AddQuickConnectTemplate(engine, templates, ConnectionType.ARD);
            AddQuickConnectTemplate(engine, templates, ConnectionType.VNC);
            AddQuickConnectTemplate(engine, templates, ConnectionType.WebBrowser);
            AddQuickConnectTemplate(engine, templates, ConnectionType.SSHShell);
        }
        
        /// <summary>
        /// Only one gateway error code is known: its message joins two resource strings with a
        /// blank line between them. Any other code returns null, leaving the caller to handle it.
        /// </summary>
        public static string ErrorCodeToLocalizedMessage(string errorCode)
        {
            if (errorCode == "DynamicConnectionsAreNotAllowedOnThisGateway")
            {
                return $"{MsgResources.DynamicConnectionsAreNotAllowedOnThisGateway}\n\n{MsgResources.AllowDaldevelatewayDirectConnectionsInTheSecuritySection}";
            }

            return null;
        }
        
        /// <summary>
        /// Hub data sources write the gateway ID into the connection's VPN settings and return the
        /// first item of the tuple from the gateway's GenerateToken. An RDMSConnectionDataSource
        /// converts the connection to an info entity with the current security provider, asks its
        /// client for an access token and wraps the returned data. Any other source returns null.
        /// </summary>
        public static DaldevelGatewayToken GetGatewayAccessToken(ConnectionEngine engine, Connection connection, Guid gatewayID)
        {
            if (engine.DataSource.IsHub)
            {
                // The ID has to be set first, because GenerateToken receives the connection and
                // not the gateway ID.
                connection.VPN.DaldevelGatewayID = gatewayID.ToString();

                var result = engine.DataSource.DaldevelGateway.GenerateToken(engine, connection, string.Empty);
                return result.Item1;
            }
            else if (engine?.DataSource is Business.DataSources.RDMSConnectionDataSource dataSource)
            {
                if (connection == null)
                    return null;

                var connectionInfo = Business.DataSources.RDMSBusinessHelper.ToConnectionInfoEntity(engine, connection, engine.SecurityProvider.Current);
                var token = dataSource.Client.GetGatewayAccessToken(gatewayID, connectionInfo).Data;

                return dataSource.DaldevelGateway.GenerateDaldevelGatewayToken(token);
            }

            return null;
        }

        /// <summary>
        /// Null connections and NoAction return before the engine check. Action values other than
        /// the two save cases do nothing.
        /// </summary>
        public static void ProcessQuickConnectCloseAction(ConnectionEngine engine, Connection connection, QuickConnectCloseAction action)
        {
            if (connection == null || action == QuickConnectCloseAction.NoAction)
                return;

            EngineCurrencyManager.AssertNotNull(ref engine);

            switch (action)
            {
                case QuickConnectCloseAction.SaveToVault:
                    SaveQuickConnectToVault(engine, connection);
                    break;
                
                case QuickConnectCloseAction.SaveCredentialsSeparately:
                    SaveQuickConnectWithSeparateCredentials(engine, connection);
                    break;
            }
        }

        /// <summary>
        /// Returns false for a null parameter or when no connection can be built. Returns true once
        /// the connection has been opened and recorded in history.
        /// </summary>
        public static bool QuickConnect(ConnectionEngine engine, QuickConnectParameter parameter)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (parameter == null)
                return false;

            // Generates a new Quick connect
            var openType = parameter.ConnectionMode;
            Connection conn;
            // Five fixed type codes map to built-in connection types. Any other value uses
            // parameter.Connection if one is given, otherwise a template looked up by that value.
            // These connections always open with ForceNewConnection, whatever mode was requested.
            switch (parameter.QuickConnectType)
            {
                case "RDP":
                    conn = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.RDP, true);
                    break;
                case "ARD":
                    conn = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.ARD, true);
                    break;
                case "VNC":
                    conn = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.VNC, true);
                    break;
                case "WEB":
                    conn = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.WebBrowser, true);
                    if (!parameter.HostName.ToUpper().StartsWith("HTTP"))
                    {
                        parameter.HostName = "http://" + parameter.HostName;
                    }
                    break;
                case "SSH":
                    conn = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.SSHShell, true);
                    break;
                default:
                    conn = parameter.Connection ?? TemplateManager.CreateFromTemplate(engine, parameter.QuickConnectType, true);
                    openType = OpenConnectionMode.ForceNewConnection;
                    break;
            }

            // Only the template branch is expected to give null here, which is why the message
            // speaks of a missing template.
            if (conn == null)
            {
                UIService.ShowErrorMessage(MsgResources.UnableToFindTheSelectedTemplate);
                return false;
            }

            // The host field is overwritten only when neither the host nor, for web connections,
            // the URL contains $QUICK_CONNECT$. Otherwise the placeholder is left in place, and
            // the typed value is still stored in TempConnectionData.QuickConnectValue below.
            if (!StringUtils.NullToEmpty(conn.HostWithPort).Contains("$QUICK_CONNECT$"))
            {
                // Doesn't support replacement
                if (conn.ConnectionType != ConnectionType.WebBrowser ||
                    !StringUtils.NullToEmpty(conn.WebBrowserUrl).Contains("$QUICK_CONNECT$"))
                {
                    // Only replace the main field if there is no replacement char
                    conn.HostWithPort = parameter.HostName;
                }
            }

            // Modal, Prompt and Inherit set CredentialConnectionID to fixed identifier strings;
            // Modal also puts the chosen credential in PersonalConnectionID. Vault links the
            // chosen credential directly. Any other mode applies whichever of domain, user name
            // and password are given, and a non-empty user name or password also clears
            // CredentialConnectionID.
            switch (parameter.CredentialSourceMode)
            {
                case CredentialSourceMode.Modal:
                    conn.CredentialConnectionID = "245A4245-48E7-4DF5-9C4C-11861D8E1F81";
                    conn.PersonalConnectionID = parameter.CredentialID;
                    break;
                case CredentialSourceMode.Vault:
                    conn.CredentialConnectionID = parameter.CredentialID;
                    break;
                case CredentialSourceMode.Prompt:
                    conn.CredentialConnectionID = "0BCD4B51-1E29-4FCF-9B01-15684E1FA033";
                    break;
                case CredentialSourceMode.Inherit:
                    conn.CredentialConnectionID = "9F3C3BCF-068A-4927-B996-CA52154CAE3B";
                    break;
                default:
                    if (!string.IsNullOrEmpty(parameter.Domain))
                    {
                        conn.HostDomain = parameter.Domain;
                    }

                    if (!string.IsNullOrEmpty(parameter.UserName))
                    {
                        conn.CredentialConnectionID = string.Empty;
                        conn.HostUserName = parameter.UserName;
                    }

                    // The password is a SecureString, checked with StringUtils.IsNullOrEmpty and
                    // converted to plain text for HostPassword.
                    if (!StringUtils.IsNullOrEmpty(parameter.Password))
                    {
                        conn.CredentialConnectionID = string.Empty;
                        conn.HostPassword = StringUtils.FromSecureString(parameter.Password);
                    }

                    break;
            }
            
            conn.TempConnectionData.QuickConnectValue = parameter.HostName;

            // The name is the optional prefix plus the host; for example, prefix "QC - " and host
            // "srv01" give "QC - srv01".
            if (!string.IsNullOrEmpty(OptionManager.Options.QuickConnectPrefix))
            {
                conn.Name = OptionManager.Options.QuickConnectPrefix + parameter.HostName;
            }
            else
            {
                conn.Name = parameter.HostName;
            }

            // A gateway host sets the RDP sub-settings to always use that specific gateway,
            // whatever the connection type is.
            if (!string.IsNullOrEmpty(parameter.RDGateway))
            {
                conn.RDP.GatewayHostname = parameter.RDGateway;
                conn.RDP.GatewayProfileUsageMethod = RDPGatewayProfileUsageMethod.Specific;
                conn.RDP.GatewayUsageMethod = RDPGatewayUsageMethod.Always;
            }

            // A port of zero or less keeps the port already on the connection.
            if (parameter.Port > 0)
            {
                conn.HostPort = parameter.Port;
            }

            if (!string.IsNullOrEmpty(parameter.TabTitle))
            {
                conn.TabTitle = parameter.TabTitle;
            }

            // These flags mark the connection as temporary. ShowQuickConnectClosePrompt checks
            // IsQuickConnect, and the save routines clear both flags on their copies.
            conn.TempConnectionData.IsDynamic = true;
            conn.TempConnectionData.IsQuickConnect = true;

            // The token is fetched before the other VPN fields are set, since
            // GetGatewayAccessToken reads the connection and, on hub sources, writes its gateway
            // ID itself. The remaining settings route the connection through that gateway only.
            if (parameter.GatewayID != Guid.Empty)
            {
                conn.VPN.GatewayToken = GetGatewayAccessToken(engine, conn, parameter.GatewayID);
                conn.VPN.Application = VPNApplication.DevoGateway;
                conn.VPN.DaldevelGatewayID = parameter.GatewayID.ToString();
                conn.VPN.Enabled = true;
                conn.VPN.Mode = VPNMode.DaldevelGatewayOnly;
            }

            ConnectionManager.OpenConnection(engine, conn, openType);

            // History is recorded after opening and from the parameter, so web hosts are stored
            // with the added scheme.
            Add(parameter);

            return true;
        }

        /// <summary>
        /// Saves a copy rather than the live session. The clone gets a fresh ID and cleared
        /// temporary flags, so it is stored as a regular entry. Returns the result of
        /// AddConnection, or false for a null connection.
        /// </summary>
        public static bool SaveQuickConnectToVault(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var clone = connection.Clone(true, false);
            clone.TempConnectionData.IsDynamic = false;
            clone.TempConnectionData.IsQuickConnect = false;
            clone.ID = Guid.NewGuid();

            return ActionService.AddConnection(engine, clone, true);
        }
        
        /// <summary>
        /// Works like SaveQuickConnectToVault, except when the clone has a user name or password.
        /// In that case it first saves a credential entry named "&lt;connection name&gt; -
        /// &lt;label&gt;" with the user name, password and domain, then blanks those fields on the
        /// clone and links the clone by the credential's ID. If saving the credential fails, it
        /// returns false without saving the connection.
        /// </summary>
        public static bool SaveQuickConnectWithSeparateCredentials(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            var clone = connection.Clone(true, false);
            clone.TempConnectionData.IsDynamic = false;
            clone.TempConnectionData.IsQuickConnect = false;
            clone.ID = Guid.NewGuid();

            // Check if credentials exist (username or password)
            if (!string.IsNullOrEmpty(clone.HostUserName) || !string.IsNullOrEmpty(clone.HostPassword))
            {
                // Create a separate credential entry
                var credential = ConnectionManager.CreateConnectionDynamicInstance(engine, ConnectionType.Credential, true);
                credential.Name = $"{clone.Name} - {UIResources.lblCredential}";
                credential.HostUserName = clone.HostUserName;
                credential.HostPassword = clone.HostPassword;
                credential.HostDomain = clone.HostDomain;

                if (ActionService.AddConnection(engine, credential, true))
                {
                    // Clear credentials from main connection and link to the credential entry
                    clone.HostUserName = string.Empty;
                    clone.HostPassword = string.Empty;
                    clone.HostDomain = string.Empty;
                    clone.CredentialConnectionID = credential.IDString;
                }
                else
                {
                    return false;
                }
            }

            return ActionService.AddConnection(engine, clone, true);
        }

        /// <summary>
        /// A remembered answer applies only to quick-connect connections; null and other
        /// connections get NoAction without a prompt. Otherwise the prompt offers 0 to save to the
        /// vault, 1 to save credentials separately (only when a user name is set) and 2 to just
        /// close. Cancelling or choosing 2 gives NoAction.
        /// </summary>
        public static QuickConnectCloseAction ShowQuickConnectClosePrompt(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
                return QuickConnectCloseAction.NoAction;

            if (OptionManager.Options.QuickConnectCloseDontAskAgain)
                return connection.TempConnectionData.IsQuickConnect ? OptionManager.Options.QuickConnectCloseRememberedAction : QuickConnectCloseAction.NoAction;

            if (!connection.TempConnectionData.IsQuickConnect)
                return QuickConnectCloseAction.NoAction;

            EngineCurrencyManager.AssertNotNull(ref engine);

            var hasCredentials = !string.IsNullOrEmpty(connection.HostUserName);

            var choiceItems = new List<ChoiceItemViewModel>
            {
                new(0, UIResources.lblSaveQuickConnectToVault)
            };

            if (hasCredentials)
            {
                choiceItems.Add(new ChoiceItemViewModel(1, UIResources.lblSaveConnectionAndCredentialsSeparately));
            }

            choiceItems.Add(new ChoiceItemViewModel(2, UIResources.lblJustCloseConnection));

            var choiceResult = AvaloniaDialogHelper.ShowChoicePrompt(new ChoicePromptParameters(engine, 
                MsgResources.SaveQuickConnect, "QuickConnect", choiceItems.ToArray(), showRememberChoice: true){Connection = connection});

            var action = choiceResult.Cancelled ? QuickConnectCloseAction.NoAction : choiceResult.Result switch
            {
                0 => QuickConnectCloseAction.SaveToVault,
                1 => QuickConnectCloseAction.SaveCredentialsSeparately,
                _ => QuickConnectCloseAction.NoAction
            };

            // Even NoAction is remembered, so later quick-connect closes skip the prompt and close
            // without saving.
            if (choiceResult.RememberMyChoice)
            {
                OptionManager.Options.QuickConnectCloseDontAskAgain = true;
                OptionManager.Options.QuickConnectCloseRememberedAction = action;
                OptionManager.SaveOptions(false);
            }

            return action;
        }
        
        private static void AddQuickConnectTemplate(ConnectionEngine engine, List<Connection> templates, ConnectionType connectionType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var conn = CreateQuickConnectConnectionInstance(engine, connectionType);
            templates.Add(conn);
        }

        /// <summary>
        /// Template entries are dynamic instances flagged with QuickConnectTemplate and named after
        /// the localized text of their connection type.
        /// </summary>
        private static Connection CreateQuickConnectConnectionInstance(ConnectionEngine engine, ConnectionType connectionType)
        {
            var conn = ConnectionManager.CreateConnectionDynamicInstance(engine, connectionType, true);
            conn.QuickConnectTemplate = true;
            conn.TemplateName = LocalizationManager.GetEnumText(connectionType);
            return conn;
        }
    }
}
