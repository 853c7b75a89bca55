/*
 * Keeps and applies connection templates: local templates stored in the application options,
 * shared templates held by the data-source engine, per-type default templates saved as files, and
 * the "my default" credential and private key entries kept in the data source or in encrypted
 * files in the local application directory. Creating an entry from a template copies the template
 * and then runs InitializeTemplateInstance, which records the source ID, resets IDs, clears the
 * template flags and binds the copy to the engine's repository. Personal credential files are read
 * by decrypting with the master key, falling back to a second unprotect format, then deserializing
 * a Connection array whose first element is used. Personal credential files are written through
 * the same export call with credentials included. Most public methods first pass the engine by
 * reference to EngineCurrencyManager.AssertNotNull.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Helpers;
using Daldevel.RemoteDesktopManager.Forms;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    using Utils = Daldevel.Cryptography.Utils;
    public static partial class TemplateManager
    {
        #region static

        /// <summary>
        /// Static flag read by CreateFromTemplate. When true, a template group is flattened into
        /// one parent entry with its sub connections attached, or NotImplementedException is thrown
        /// if it can't be flattened. When false, a template group is copied whole like any other
        /// template.
        /// </summary>
        public static bool FailOnTemplateGroup { get; set; }

        /// <summary>
        /// Local templates live in the user options rather than in a data source, so no engine is
        /// needed to read them. Changes go through OptionManager.Options.Templates followed by
        /// OptionManager.SaveOptions, as SaveTemplate and RemoveLocalTemplate do.
        /// </summary>
        public static Connection[] LocalTemplates
        {
            get
            {
                return OptionManager.Options.TemplateArray;
            }
        }

        /// <summary>
        /// Reads from engine.GlobalEngine, not from engine itself, while Templates() reads
        /// engine.Templates. The engine is dereferenced directly, so a null engine throws here.
        /// </summary>
        public static Connection[] SharedTemplates(ConnectionEngine engine)
        {
          return engine.GlobalEngine.Templates;
        }

        /// <summary>
        /// Distinct keeps the first occurrence in the name-sorted list from Templates. For example,
        /// folders "A", "B", "A" give ["A", "B"]. The sharedOnly and localOnly flags are passed
        /// straight through to Templates.
        /// </summary>
        public static string[] TemplateFolders(ConnectionEngine engine, bool sharedOnly = false, bool localOnly = false)
        {
            return Templates(engine, sharedOnly, localOnly).Select(x => x.Template.Folder).Distinct().ToArray();
        }

        /// <summary>
        /// Builds a new list on every call, so callers may sort or edit it without touching the
        /// stored template collections. sharedOnly leaves out local templates and localOnly leaves
        /// out engine templates. If both are true the result is empty.
        /// </summary>
        public static SortableBindingList<Connection> Templates(ConnectionEngine engine, bool sharedOnly = false, bool localOnly = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var templates = new SortableBindingList<Connection>();
            if (!localOnly)
            {
              templates.AddRange(engine.Templates);
            }

            if (!sharedOnly)
            {
                templates.AddRange(LocalTemplates);
            }

            // The sort ignores case under invariant culture rules, so "alpha" comes before "Beta"
            // even though an ordinal comparison would put the upper-case "B" first.
            templates.Sort((aConnection1, aConnection2) => String.Compare(aConnection1.TemplateName.NullToEmpty(), aConnection2.TemplateName, StringComparison.InvariantCultureIgnoreCase));

            return templates;
        }

        /// <summary>
        /// A data source set to None is treated as Intelligent. Any other configured mode is
        /// returned unchanged.
        /// </summary>
        public static AddEntryMode AddEntryMode(ConnectionEngine engine)
        {
            AddEntryMode entryMode = engine.DataSourceSettings.AddEntryMode;
            if (entryMode == RemoteDesktopManager.AddEntryMode.None)
            {
                entryMode = RemoteDesktopManager.AddEntryMode.Intelligent;
            }
            return entryMode;
        }

        /// <summary>
        /// Copies settings from source onto destination. Each apply/keep flag gates one group of
        /// fields. Parent, repository, document data and ID are copied whatever the flags are, and
        /// both template flags on destination are cleared at the end. If destination or source is
        /// null, the method returns without touching anything. The port is worked out before the
        /// host is written, because building HostFull below needs it.
        /// </summary>
        public static void ApplySpecificSettingsToTemplate(ConnectionEngine engine, Connection destination, Connection source, bool applyHost = true, bool applyUsername = true, bool applyDomain = true, bool applyPassword = true, bool applyDescription = true, bool applyGroup = true, bool applyVPN = false, bool applyInformation = true, bool applyCustomImage = false, bool keepAlternateHost = true, bool keepTags = true, bool applyName = true, bool applyPort = true, bool applyOTP = true, bool applySortPriority = true)
        {
            if (destination == null || source == null)
            {
                return;
            }
            
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (applyName)
            {
                destination.Name = source.Name;
            }
            else
            {
                destination.Name = destination.Name;
            }

            // These location fields are copied unconditionally, so the destination always ends up
            // under the source's parent and repository.
            destination.TempConnectionData.ParentLegacy = source.TempConnectionData.ParentLegacy;
            destination.ParentID = source.ParentID;
            destination.RepositoryID = source.RepositoryID;

            Connection portConnection = null;

            // The template's PortSource decides whose port is read. Connection reads the source
            // and Template reads the destination. Default or any other value leaves portConnection
            // null, so port stays -1.
            switch (destination.Template.PortSource)
            {
                case TemplatePortSource.Connection:
                    portConnection = source;
                    break;
                case TemplatePortSource.Template:
                    portConnection = destination;
                    break;
                default:
                    break;
            }

            // The value -1 means no port was found. The branches below test port > 0 when writing
            // HostFull and port >= 0 when only HostPort is set.
            int port = -1;

            if (portConnection != null)
            {
                if (!string.IsNullOrEmpty(portConnection.CustomPort))
                {
                    // The custom port may contain variables, so they are replaced first. If the
                    // resolved text is not an integer, TryParse sets port to 0 rather than leaving
                    // -1.
                    int.TryParse(VariableManager.ReplaceVariables(engine, portConnection.CustomPort, portConnection, 0, true, false), out port);
                }
                else
                {
                    // Without a custom port, HostPort is the default, but digits after the last
                    // ':' in HostFull take precedence. For example, HostPort 3389 with HostFull
                    // "srv:3390" gives 3390. If the text after the colon isn't numeric, port
                    // becomes 0.
                    port = portConnection.HostPort;
                    if (portConnection.HostFull.Contains(':', StringComparison.Ordinal))
                    {
                        int.TryParse(portConnection.HostFull.Substring(portConnection.HostFull.LastIndexOf(':') + 1), out port);
                    }
                }
            }

            if (applyPort == true)
            {
                // The source's HostPort is copied here first. The host branch below can overwrite
                // it with the port worked out above.
                destination.HostPort = source.HostPort;
            }

            if (applyHost == true)
            {
                // The host source mode and the linked host connection are copied together, so that
                // a host taken from another entry stays linked after the copy.
                destination.HostSourceMode = source.HostSourceMode;
                destination.HostConnectionID = source.HostConnectionID;
            }

            if (applyHost)
            {
                // External credential provider entries keep their host in HostFull. All other
                // types use Host. The same rule is applied to both source and destination.
                string newHost = source.ConnectionType == ConnectionType.ExternalCredentialProvider ? source.HostFull : source.Host;
                string destinationHost = destination.ConnectionType == ConnectionType.ExternalCredentialProvider ? destination.HostFull : destination.Host;

                // Placeholders are substituted without resolving other variables. Each of the
                // three checks replaces within destinationHost itself rather than within the
                // running result, so when more than one kind of placeholder is present, newHost
                // holds the result of the last check that matched.
                if (destinationHost.Contains(VariableManager.HostVariable))
                {
                    // We don't resolved variables at this point, otherwise we might not get a resolved connection in case of group
                    newHost = destinationHost.Replace(VariableManager.HostVariable, newHost);
                }

                if (destinationHost.Contains(VariableManager.HostWithoutDomainVariable)) 
                {
                    // The domain-stripped form is taken from newHost, which by now may already be
                    // the result of the host-variable substitution above.
                    string hostWithoutDomain = VariableManager.GetHostWithoutDomain(newHost);
                    newHost = destinationHost.Replace(VariableManager.HostWithoutDomainVariable, hostWithoutDomain);
                }
            
                if (destinationHost.Contains(VariableManager.RemoteManagementServerHostVariable))
                {
                    string remoteManagementHost;
                    // Only an absolute URI is accepted, and only its host part is used, without
                    // scheme, port or path. A missing or relative management URL substitutes an
                    // empty string.
                    if (Uri.TryCreate(source.MetaInformation.ServerRemoteManagementUrl, UriKind.Absolute, out var uri))
                    {
                        remoteManagementHost = uri.Host;
                    }
                    else
                    {
                        remoteManagementHost = string.Empty;
                    }

                    newHost = destinationHost.Replace(VariableManager.RemoteManagementServerHostVariable, remoteManagementHost);
                }

                // Where the new host is stored depends on the destination. External credential
                // providers get it in HostFull, templates with a Default port source get it in
                // Host, and all other cases rebuild HostFull with a port suffix.
                if (destination.ConnectionType == ConnectionType.ExternalCredentialProvider)
                {
                    destination.HostFull = newHost;
                }
                else if (destination.Template.PortSource == TemplatePortSource.Default)
                {
                    destination.Host = newHost;
                }
                else
                {
                    // Trace: PortSource Connection, source HostFull "srv:2222" gives port 2222. A
                    // destination HostFull "tpl" becomes "tpl:2222" and HostPort becomes 2222. If
                    // the port is not positive or applyPort is false, HostFull is first reset to
                    // destination.Host.
                    if (applyPort == true && port > 0)
                    {
                        destination.HostPort = port;
                        if (destination.HostFull.Contains(':', StringComparison.Ordinal))
                        {
                            destination.HostFull = destination.HostFull.Substring(0, destination.HostFull.LastIndexOf(':')) +
                                ":" + port;
                        }
                        else
                        {
                            destination.HostFull = destination.HostFull + ":" + port;
                        }
                    }
                    else
                    {
                        destination.HostFull = destination.Host;
                    }

                    // Final HostFull is newHost plus the ":port" suffix taken from the current
                    // HostFull, but only when HostFull has a colon and newHost is not empty. For
                    // example, newHost "web01" with HostFull "tpl:2222" gives "web01:2222". An
                    // empty newHost yields an empty HostFull.
                    destination.HostFull = newHost + (destination.HostFull.Contains(':', StringComparison.Ordinal) && !string.IsNullOrEmpty(newHost) ? destination.HostFull.Substring(destination.HostFull.LastIndexOf(':')) : string.Empty);
                }
            }
            else if (destination.ConnectionType != ConnectionType.ExternalCredentialProvider && applyPort == true && port >= 0)
            {
                // When the host is not applied, non-provider destinations still take the derived
                // port, including 0 from a failed parse. A port of -1, meaning no port source,
                // leaves HostPort as it was.
                destination.HostPort = port;
            }

            // A template that uses its own credentials skips this whole block, so the username,
            // domain, password, OTP and key flags have no effect for it.
            if (!destination.Template.UseCredentialsFromTemplate)
            {
                if (applyUsername || applyDomain || applyPassword)
                {
                    // The credential source references move together whenever any of the three
                    // credential flags is set, so a linked or dynamic credential is not left
                    // half-copied.
                    destination.CredentialRepositoryID = source.CredentialRepositoryID;
                    destination.CredentialConnectionID = source.CredentialConnectionID;
                    destination.CredentialConnectionSavedPath = source.CredentialConnectionSavedPath;
                    destination.CredentialDynamicValue = source.CredentialDynamicValue;

                    destination.PersonalConnectionID = source.PersonalConnectionID;
                    destination.CredentialPrivateVaultSearchString = source.CredentialPrivateVaultSearchString;
                }

                if (applyUsername == true)
                {
                    destination.HostUserName = source.HostUserName;
                }

                if (applyDomain == true)
                {
                    destination.HostDomain = source.HostDomain;
                }

                if (applyPassword == true)
                {
                    destination.HostPassword = source.HostPassword;
                }

                if (applyOTP == true)
                {
                    // When the destination has a non-default credential type, the OTP settings are
                    // assigned directly. Otherwise OTP info is resolved from the source without a
                    // dynamic prompt and written into the destination credentials along with the
                    // recovery codes. A null result leaves the destination's OTP unchanged.
                    if (!ConnectionDefinitionManager.IsDefaultCredentialType(destination, false))
                    {
                        destination.OTP.Assign(source.OTP);
                    }
                    else
                    {
                        OTPInfo otp = OtpHelper.GetOTPInfo(engine, source, null, out _, new CredentialResolveParameters() { DontResolveDynamicPromptForOTP = true }, false);
                        if (otp != null)
                        {
                            destination.Credentials.FromOTPInfo(otp);
                            destination.MetaInformation.OTPRecoveryCodes = otp.RecoveryCodes;
                        }
                    }
                }

                if (applyPassword == true)
                {
                    DataPrivateKey key = null;
                    // The private key references are copied under the password flag. The key
                    // embedded in the source's protocol settings is then extracted and injected
                    // below.
                    destination.PrivateKeyConnectionID = source.PrivateKeyConnectionID;
                    destination.PrivateKeyDynamicDescription = source.PrivateKeyDynamicDescription;
                    destination.PrivateKeyDynamicValue = source.PrivateKeyDynamicValue;
                    destination.PrivateKeySearchString = source.PrivateKeySearchString;
                    // Only the listed types carry an embedded key, and any other source type
                    // leaves key null. The source and destination types are switched on
                    // separately, so a key from a Putty source can be written into an SCP
                    // destination.
                    switch (source.ConnectionType)
                    {
                        case ConnectionType.Terminal:
                        case ConnectionType.TerminalServices:
                        case ConnectionType.TerminalServicesGateway:
                            key = source.Terminal.ToPrivateKey();
                            break;

                        case ConnectionType.FTP:
                        case ConnectionType.FTPS:
                        case ConnectionType.FTPTunnel:
                            key = source.Ftp.ToPrivateKey();
                            break;

                        case ConnectionType.Putty:
                            key = source.Putty.ToPrivateKey();
                            break;
                        case ConnectionType.SCP:
                            key = source.Scp.ToPrivateKey();
                            break;

                        case ConnectionType.WebDav:
                            key = source.WebDav.ToPrivateKey();
                            break;

                        case ConnectionType.PrivateKey:
                            key = source.Credentials.ToPrivateKey();
                            break;
                    }

                    if (key != null)
                    {
                        // A destination type that is not listed here silently drops the extracted
                        // key.
                        switch (destination.ConnectionType)
                        {
                            case ConnectionType.Terminal:
                            case ConnectionType.TerminalServices:
                            case ConnectionType.TerminalServicesGateway:
                                destination.Terminal.SetPrivateKey(key);
                                break;
                            case ConnectionType.FTP:
                            case ConnectionType.FTPS:
                            case ConnectionType.FTPTunnel:
                                destination.Ftp.SetPrivateKey(key);
                                break;
                            case ConnectionType.Putty:
                                destination.Putty.SetPrivateKey(key);
                                break;
                            case ConnectionType.SCP:
                                destination.Scp.SetPrivateKey(key);
                                break;
                            case ConnectionType.WebDav:
                                destination.WebDav.SetPrivateKey(key);
                                break;
                        }
                    }
                }
            }

            if (applySortPriority == true)
            {
                destination.SortPriority = source.SortPriority;
            }

            if (applyDescription == true)
            {
                destination.Description = source.Description;
                // The three description forms are copied together so the plain, rich text and URL
                // descriptions stay consistent.
                destination.DescriptionRtf = source.DescriptionRtf;
                destination.DescriptionUrl = source.DescriptionUrl;
            }

            if (applyGroup == true)
            {
                // Group and GroupMain are set together from the source, so the destination ends up
                // in the same folder.
                destination.Group = source.Group;
                destination.GroupMain = source.GroupMain;
            }

            if (applyVPN == true)
            {
                // The VPN settings are cloned, so later edits to the destination's VPN do not
                // reach the source.
                destination.VPN = source.VPN.Clone();
            }

            if (keepAlternateHost == true)
            {
                // When keepAlternateHost is true, the alternate host mode and list are taken from
                // the source.
                destination.AlternateHostMode = source.AlternateHostMode;
                destination.AlternateHosts = source.AlternateHosts;
            }

            // Both keyword sets are captured before MetaInformation may be replaced below, so
            // keepTags can decide afterwards which set survives whatever applyInformation was.
            var originalKeywords = destination.MetaInformation.Keywords;
            var newKeywords = source.MetaInformation.Keywords;

            if (applyInformation == true)
            {
                // The destination's AllowMultipleConnections is saved and restored around the
                // clone, so it is the only information field that survives a full copy.
                var tempAllowMultipleConnections = destination.MetaInformation.AllowMultipleConnections;

                destination.MetaInformation = source.MetaInformation.Clone();

                destination.MetaInformation.AllowMultipleConnections = tempAllowMultipleConnections;
            }
            else
            {
                // Without applyInformation, only the password history (as a cloned list) and the
                // safe password history are carried over from the source.
                var passwordHistory = source.MetaInformation.ClonePasswordHistoryList();
                destination.MetaInformation.PasswordHistory = passwordHistory.ToArray();
                destination.MetaInformation.SafePasswordHistory = source.MetaInformation.SafePasswordHistory;
            }

            if (keepTags == true)
            {
                // keepTags true takes the source's keywords, and false restores the destination's
                // keywords saved before the copy.
                destination.MetaInformation.Keywords = newKeywords;
            }
            else
            {
                destination.MetaInformation.Keywords = originalKeywords;
            }

            if (applyCustomImage)
            {
                destination.Image = source.Image;
                destination.ImageName = source.ImageName;
                destination.ImageMD5 = source.ImageMD5;
                destination.CustomImageID = source.CustomImageID;
            }

            destination.Document.Data = source.Document.Data;

            // The destination takes the source's ID, so it stands in for the source entry. With
            // both template flags cleared, it is no longer treated as a template.
            destination.ID = source.ID;
            destination.SharedTemplate = false;
            destination.LocalTemplate = false;
        }

        /// <summary>
        /// Requires sub-connection support and edit rights. CanEdit returns a task whose Result is
        /// read synchronously. Groups, sub connections, playlist types and a null connection all
        /// return false.
        /// </summary>
        public static bool CanAddChild(ConnectionEngine engine, Connection connection)
        {
            if (!SubConnectionManager.IsSupported(engine) || !engine.Security.CanEdit(connection).Result)
            {
                return false;
            }

            return connection != null && connection.ConnectionType != ConnectionType.Group && !connection.IsSubConnection && !ConnectionDefinitionManager.IsPlaylistType(connection, true);
        }

        public static bool CanEdit(ConnectionEngine engine)
        {
          EngineCurrencyManager.AssertNotNull(ref engine);

          // Local template support alone is enough. Shared templates also need the role's
          // TemplateShared right.
          return IsLocalTemplateSupported(engine) || (IsSharedTemplateSupported(engine) && engine.Role.HasAccess(SecurityRoleDataSourceRight.TemplateShared));
        }

        /// <summary>
        /// Wraps a plain template into a TemplateGroup holding one member. It returns null for a
        /// null input, for a connection that is not a template, and for one that is already a
        /// template group. The wrapper keeps the template's identity fields and creation info, and
        /// gets a fresh update stamp in UTC from the current user.
        /// </summary>
        public static Connection ConvertToTemplateGroup(ConnectionEngine engine, Connection destinationTemplateGroup)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (destinationTemplateGroup == null)
            {
                return null;
            }
            if (!destinationTemplateGroup.IsTemplate)
            {
                return null;
            }
            if (destinationTemplateGroup.IsTemplateGroup)
            {
                return null;
            }

            Connection newTemplateGroup = destinationTemplateGroup.Clone(true, false);
            
            newTemplateGroup.ConnectionType = ConnectionType.TemplateGroup;
            newTemplateGroup.RepositoryID = destinationTemplateGroup.RepositoryID;
            newTemplateGroup.LocalTemplate = destinationTemplateGroup.LocalTemplate;
            newTemplateGroup.SharedTemplate = destinationTemplateGroup.SharedTemplate;
            newTemplateGroup.CreatedBy = destinationTemplateGroup.CreatedBy;
            newTemplateGroup.CreationDateTime = destinationTemplateGroup.CreationDateTime;
            newTemplateGroup.TemplateName = destinationTemplateGroup.TemplateName;
            newTemplateGroup.UpdatedBy = engine.Context.User.FormatConnectionLogUser(engine.DataSourceSettings.ConnectionLogUserType);
            newTemplateGroup.UpdateDateTime = DateTime.UtcNow;

            // The member is a second clone that carries the same local/shared flags as the
            // wrapper. The parameter is reassigned, so the caller's object is not changed.
            destinationTemplateGroup = destinationTemplateGroup.Clone(false, false);
            destinationTemplateGroup.LocalTemplate = newTemplateGroup.LocalTemplate;
            destinationTemplateGroup.SharedTemplate = newTemplateGroup.SharedTemplate;

            if (ConnectionDefinitionManager.IsGroupType(destinationTemplateGroup, false))
            {
                // A group-type member gets its own name as its Group.
                destinationTemplateGroup.Group = destinationTemplateGroup.Name;
            }

            newTemplateGroup.TemplateGroup = new[] { destinationTemplateGroup };

            return newTemplateGroup;
        }
        
        /// <summary>
        /// Loads or builds the default template for a type ID. With reset, the template name is
        /// cleared and the ID is renewed, so the result is a new entry rather than the stored
        /// template's identity. A null result is returned as is.
        /// </summary>
        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string templateSubModeID, bool allowNull, string currentGroup, bool reset = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var template = DoCreateDefaultTypeTemplate(engine, defaultTemplateTypeId, templateSubModeID, allowNull, currentGroup);

            if (reset && template != null)
            {
                template.TemplateName = String.Empty;
                Connection.ResetID(template);
            }

            return template;
        }

        ///<summary>
        /// Create default template based based on a ConnectionType and a ConnectionSubType
        ///</summary>
        ///<param name="engine"></param>
        ///<param name="connectionType"></param>
        ///<param name="connectionSubType"></param>
        ///<param name="allowNull"></param>
        ///<param name="currentGroup"></param>
        /// <returns></returns>
        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            // Maps each family to its own type-ID builder, using the family's Unknown value
            // together with the subtype. Every typed overload passes reset true, so the results
            // always have a new ID and an empty template name.
            if (connectionType == ConnectionType.CredentialExternalResolver)
            {
                return CreateDefaultTypeTemplate(engine, CredentialTypeManager.GetTypeID(CredentialResolverConnectionType.Unknown, connectionSubType), null, allowNull, currentGroup, true);
            }
            if (connectionType == ConnectionType.Contact)
            {
                return CreateDefaultTypeTemplate(engine, ContactTypeManager.GetTypeID(ContactConnectionType.Unknown, connectionSubType), null, allowNull, currentGroup, true);
            }
            if (connectionType == ConnectionType.Group)
            {
                return CreateDefaultTypeTemplate(engine, GroupConnectionTypeManager.GetTypeID(GroupConnectionType.Unknown, connectionSubType), null, allowNull, currentGroup, true);
            }
            if (connectionType == ConnectionType.Document)
            {
                return CreateDefaultTypeTemplate(engine, DocumentTypeManager.GetTypeID(DocumentConnectionType.Unknown, connectionSubType), null, allowNull, currentGroup, true);
            }

            return CreateDefaultTypeTemplate(engine, ConnectionTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }


        /// <summary>
        /// Each typed overload turns its enum and subtype into a type ID with the matching manager
        /// and delegates with reset true.
        /// </summary>
        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, GroupConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return CreateDefaultTypeTemplate(engine, GroupConnectionTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }


        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return CreateDefaultTypeTemplate(engine, DataEntryConnectionTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }

        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return CreateDefaultTypeTemplate(engine, CredentialTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }


        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, ContactConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return CreateDefaultTypeTemplate(engine, ContactTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }

        public static Connection CreateDefaultTypeTemplate(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType, bool allowNull, string currentGroup)
        {
            return CreateDefaultTypeTemplate(engine, DocumentTypeManager.GetTypeID(connectionType, connectionSubType), null, allowNull, currentGroup, true);
        }

        /// <summary>
        /// FindTemplate looks in the local templates first and then the shared ones. When nothing
        /// is found, allowEmpty true returns null, and false returns a new instance of defaultType.
        /// Any other template is copied and initialized with resetId true, so the stored template
        /// is never handed out.
        /// </summary>
        public static Connection CreateFromTemplate(ConnectionEngine engine, string id, bool allowEmpty = true, ConnectionType defaultType = ConnectionType.General)
        {
            Connection template = FindTemplate(engine, id);
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (template == null)
            {
                if (!allowEmpty)
                {
                    return ConnectionManager.CreateConnectionInstance(engine, defaultType, true, true);
                }

                return null;
            }

            if (FailOnTemplateGroup && template.IsTemplateGroup)
            {
                // Members are split into main entries (neither sub connection nor group) and sub
                // connections. Flattening requires every member to fall in one of those sets and
                // exactly one main entry. For example, one entry with two subs becomes a parent
                // with two children, while two entries throw.
                Connection[] copies = template.TemplateGroup.Select(c => c.Copy()).ToArray();
                Connection[] allCons = copies.Where(c => !c.IsSubConnection && c.ConnectionType != ConnectionType.Group).ToArray();
                Connection[] groupCons = copies.Where(c => c.IsSubConnection).ToArray();

                if (!copies.Except(allCons).Except(groupCons).Any() && allCons.Length == 1)
                {
                    Connection parent = allCons.First();
                    groupCons.ForEach(s =>
                    {
                        // ParentID is emptied before each sub connection is attached to the single
                        // parent.
                        s.ParentID = string.Empty;
                        parent.AddChild(s);
                    });
                    InitializeTemplateInstance(engine, parent, true);

                    return parent;
                }

                throw new NotImplementedException("Template Groups have been temporarily disabled.");
            }
            else
            {
                Connection copyTemplate = template.Copy();

                InitializeTemplateInstance(engine, copyTemplate);
                
                return copyTemplate;
            }
        }

        /// <summary>
        /// Create a credential external resolver connection representing MyPersonalCredentials. If it doesn't exist, it will create an empty typed credential.
        /// </summary>
        public static Connection CreateMyPersonalCredentials(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (PolicyManager.Policy.DisableMyPersonalCredentials)
            {
                if (allowNull)
                {
                    return null;
                }

                // The placeholder is an untyped CredentialExternalResolver with a ForceOff role
                // override and the default name. The same three steps are repeated at each
                // fallback below.
                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
                connection.Name = BusinessResources.CredentialSourceMode_MyDefault;

                return connection;
            }

            if (engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                var connection = engine.DataSource.GetMyPersonalCredentials();
                if (connection != null)
                {
                    // With clone, the caller gets a deep copy, so edits do not reach the data
                    // source's own object.
                    return clone ? connection.Clone(true, true) : connection;
                }
            }

            var fileName = GetMyPersonalCredentialsFileName();

            if (!File.Exists(fileName) && allowNull)
            {
                // The editor is opened only when the caller accepts null.
                // EditMyPersonalCredentials calls back in with allowNull false, so this does not
                // recurse. The file is checked again afterwards in case the user saved one.
                EditMyPersonalCredentials(engine);
            }

            if (!File.Exists(fileName))
            {
                if (allowNull)
                {
                    return null;
                }

                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
                connection.Name = BusinessResources.CredentialSourceMode_MyDefault;

                return connection;
            }

            var text = File.ReadAllText(fileName);
            try
            {
                // A successful decrypt that yields empty text leaves text as the raw file
                // contents, which are then deserialized directly.
                var protectedText = Managed.DecryptWithKeyAsUtf8String(text, UnsafeAdvancedEncryptionManager.Masterkey);
                if (!string.IsNullOrEmpty(protectedText))
                {
                    text = protectedText;
                }
            }
            catch (DaldevelCryptoException)
            {
                try
                {
                    // Second attempt: the import/export unprotect format, keyed with the Base64
                    // form of the master key. A null result or empty Data keeps the raw text.
                    var protectedText = ImportExportHelper.Unprotect(text, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                    if (!string.IsNullOrEmpty(protectedText))
                    {
                        text = protectedText;
                    }
                }
                catch (DaldevelCryptoException exception)
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);

                    if (allowNull)
                    {
                        return null;
                    }

                    var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                    connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
                    connection.Name = BusinessResources.CredentialSourceMode_MyDefault;

                    return connection;
                }
            }

            Connection[] connections = null;
            try
            {
                // A parse failure is logged and leaves connections null, which leads into the
                // fallback branch below.
                connections = SerializationManager.LoadObjectFromString(text, typeof(Connection[])) as Connection[];
            }
            catch (Exception e)
            {
                  LogManager.LogSilentErrorWithoutErrorHandling(e);
            }
            // Only the first element is used. A free registration treats an entry whose type is
            // excluded from the free edition the same as a missing file.
            if (connections is null || connections.Length == 0 || (RegistrationManager.IsFree(engine) && ConnectionTypeManager.GetDescriptor(engine, connections[0])?.IsExcludedFromFree == true))
            {
                if (allowNull)
                {
                    return null;
                }

                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
                connection.Name = BusinessResources.CredentialSourceMode_MyDefault;

                return connection;
            }

            // When migration reports a change, the migrated entry is saved again through
            // SaveMyPersonalCredentialTypeTemplate, which writes both the data source copy and the
            // file.
            if (MigrationConnectionManager.MigrateMyPersonnalCredentials(engine, connections[0]))
            {
                SaveMyPersonalCredentialTypeTemplate(engine, connections[0]);
            }

            connections[0].Name = BusinessResources.CredentialSourceMode_MyDefault;
            connections[0].Security.RoleOverride = SecurityRoleOverride.ForceOff;

            return connections[0];
        }
        
        
        /// <summary>
        /// Create a credential external resolver connection representing MyDefaultPrivateKey. If it doesn't exist, it will create an empty typed credential.
        /// </summary>
        public static Connection CreateMyPersonalPrivateKey(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if(PolicyManager.Policy.DisableMyPersonalPrivateKey)
            {
                if (allowNull)
                {
                    return null;
                }

                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
                connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

                return connection;
            }

            if (engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                var connection = engine.DataSource.GetMyPersonalPrivateKey();
                if (connection != null)
                {
                    return clone ? connection.Clone(true, true) : connection;
                }
            }
            
            var fileName = GetMyPersonalPrivateKeyFileName();

            if (!File.Exists(fileName))
            {
                if (allowNull)
                {
                    return null;
                }

                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
                connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

                return connection;
            }

            var text = File.ReadAllText(fileName);
            try
            {
                var protectedText = Managed.DecryptWithKeyAsUtf8String(text, UnsafeAdvancedEncryptionManager.Masterkey);
                if (!string.IsNullOrEmpty(protectedText))
                {
                    text = protectedText;
                }
            }
            catch (DaldevelCryptoException)
            {
                try
                {
                    var protectedText = ImportExportHelper.Unprotect(text, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                    if (!string.IsNullOrEmpty(protectedText))
                    {
                        text = protectedText;
                    }
                }
                catch (DaldevelCryptoException exception)
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);

                    if (allowNull)
                    {
                        return null;
                    }

                    var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                    connection.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
                    connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
                    connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

                    return connection;
                }
            }

            Connection[] connections = null;
            try
            {
                connections = SerializationManager.LoadObjectFromString(text, typeof(Connection[])) as Connection[];
            }
            catch (Exception e)
            {
                  LogManager.LogSilentErrorWithoutErrorHandling(e);
            }
            if (connections is null || connections.Length == 0 || (RegistrationManager.IsFree(engine) && ConnectionTypeManager.GetDescriptor(engine, connections[0])?.IsExcludedFromFree == true))
            {
                if (allowNull)
                {
                    return null;
                }

                var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
                connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

                return connection;
            }
            
            connections[0].Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
            connections[0].Security.RoleOverride = SecurityRoleOverride.ForceOff;

            return connections[0];
        }

        public static void DeleteSharedTemplate(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null)
            {
                return;
            }

          // The engine is passed by reference to GetTemplateEngine before the delete, so the
          // delete runs on whatever engine that call leaves in the variable.
          engine.GetTemplateEngine(ref engine);

          engine.DeleteTemplate(connection);
        }

        /// <summary>
        /// Matches by GUID, which is produced here by ToGuid without a TryParse check. A null or
        /// empty id returns null.
        /// </summary>
        public static Connection FindLocalTemplate(string id, bool includeTemplateGroupChildren = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            Guid idGuid = id.ToGuid();

            List<Connection> connections = LocalTemplates.ToList();

            if (!includeTemplateGroupChildren)
            {
                return connections.FirstOrDefault(t => t.ID == idGuid);
            }

            // The loop runs backward from the original last index, so members appended during the
            // loop sit past the start index and are never expanded again: only one level of group
            // nesting is searched. Top-level templates come first in the list, so they win an ID
            // match.
            for (int i = connections.Count - 1; i >= 0; i--)
            {
                if (!connections[i].TemplateGroup.IsNullOrEmpty())
                {
                    connections.AddRange(connections[i].TemplateGroup);
                }
            }

            return connections.FirstOrDefault(t => t.ID == idGuid);
        }

        public static Connection FindLocalTemplateByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            
            // Uses a case-insensitive current-culture comparison and returns the first match in
            // stored order.
            return LocalTemplates.FirstOrDefault(t => string.Equals(t.TemplateName, name, StringComparison.CurrentCultureIgnoreCase));
        }

        public static Connection FindSharedTemplate(ConnectionEngine engine, string id, bool includeTemplateGroupChildren = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            Guid idGuid;

            // Unlike FindLocalTemplate, a string that is not a GUID returns null instead of being
            // converted.
            if (!Guid.TryParse(id, out idGuid))
            {
                return null;
            }

            return FindSharedTemplate(engine, idGuid, includeTemplateGroupChildren);
        }

        public static Connection FindSharedTemplate(ConnectionEngine engine, Guid id, bool includeTemplateGroupChildren = false)
        {
            // Guid.Empty returns null before the engine is checked.
            if (id == Guid.Empty)
            {
                return null;
            }
            
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Uses the same one-level expansion of template group members as FindLocalTemplate.
            List<Connection> connections = SharedTemplates(engine).ToList();

            if (!includeTemplateGroupChildren)
            {
                return connections.FirstOrDefault(t => t.ID == id);
            }

            for (int i = connections.Count - 1; i >= 0; i--)
            {
                if (!connections[i].TemplateGroup.IsNullOrEmpty())
                {
                    connections.AddRange(connections[i].TemplateGroup);
                }
            }
            
            return connections.FirstOrDefault(t => t.ID == id);
        }

        public static Connection FindSharedTemplateByName(ConnectionEngine engine, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return SharedTemplates(engine).FirstOrDefault(t => string.Equals(t.TemplateName, name, StringComparison.CurrentCultureIgnoreCase));
        }

        public static Connection FindTemplate(ConnectionEngine engine, string id, bool includeTemplateGroupChildren = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            // When the same ID exists in both places, the local template is returned.
            return FindLocalTemplate(id, includeTemplateGroupChildren) ?? FindSharedTemplate(engine, id, includeTemplateGroupChildren);
        }

        public static Connection FindTemplateByName(ConnectionEngine engine, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // A name shaped like a GUID is treated as an ID, with local templates first. Real
            // names search shared templates first and then local ones, which is the reverse of the
            // ID order.
            if (StringUtils.IsGuid(name))
            {
                return FindTemplate(engine, name);
            }

            return FindSharedTemplateByName(engine, name) ?? FindLocalTemplateByName(name);
        }

        /// <summary>
        /// Get all the shared templates matching quickconnect mask
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static Connection[] GetAddTemplates(ConnectionEngine engine, Connection mask)
        {
            // Only shared templates where the user has the Add right, that are flagged for use in
            // Add, and whose type matches the mask.
            return GetTemplatesWithPermission(engine, SecurityRoleRight.Add, true).Where(t => t.Template.UseInAdd && t.IsTypeMatch(mask)).ToArray();
        }

        /// <summary>
        /// Fallback order: Template.EntryName (only when requested and non-empty), then
        /// TemplateName, then Name, then the default label. For example, an empty TemplateName and
        /// Name "Web" give "Web". A null connection yields an empty string.
        /// </summary>
        public static string GetTemplateName(Connection connection, bool useTemplateEntryName = false)
        {
            if (connection == null)
            {
                return string.Empty;
            }

            string templateName;

            if (!string.IsNullOrEmpty(connection.Template.EntryName) && useTemplateEntryName)
            {
                templateName = connection.Template.EntryName;
            }
            else
            {
                templateName = connection.TemplateName;
            }

            if (!string.IsNullOrEmpty(templateName))
            {
                return templateName;
            }

            if (!string.IsNullOrEmpty(connection.Name))
            {
                return connection.Name;
            }

            return UIResources.lblDefaultTemplate;
        }

        public static SortableBindingList<Connection> GetTemplatesWithPermission(ConnectionEngine engine, SecurityRoleRight right, bool sharedOnly = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            SortableBindingList<Connection> templates = Templates(engine, sharedOnly);
            // Administrators get the full list without any permission filtering.
            if (engine.Context.IsAdministrator)
            {
                return templates;
            }

            SortableBindingList<Connection> searchTemplates = new SortableBindingList<Connection>();
            foreach (var template in templates)
            {
                var permission = template.Template.GetPermissions(right);
                // ForceOn includes the template only if the current user holds one of the
                // permission's roles. Default and ForceOff always include it. Any other override
                // value leaves it out.
                if (permission.Override == SecurityRoleOverride.ForceOn)
                {
                    if (engine.Context.Role.UserHasRole(permission.Roles, engine.Context.UserInfoID, engine.Context.User.CurrentLoggedUserName, false))
                    {
                        searchTemplates.Add(template);
                    }
                }
                else if (permission.Override == SecurityRoleOverride.Default || permission.Override == SecurityRoleOverride.ForceOff)
                {
                    searchTemplates.Add(template);
                }
            }

            return searchTemplates;
        }

        public static bool HasDefaultTypeTemplate(string defaultTemplateTypeId, string subTemplateId)
        {
            // A type counts as having a default template only when its file exists. The file's
            // contents are not checked.
            return File.Exists(GetDefaultTypeTemplateFileName(defaultTemplateTypeId, subTemplateId));
        }

        /// <summary>
        /// Called before a connection from template is saved to a data source.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="connection"></param>
        public static void InitializeTemplateInstance(ConnectionEngine engine, Connection connection, bool resetId = true)
        {
            if (connection == null)
            {
                return;
            }
            
            EngineCurrencyManager.AssertNotNull(ref engine);

            SetTemplateSourceID(connection, resetId);
            connection.SharedTemplate = false;
            connection.LocalTemplate = false;
            connection.RepositoryID = engine.RepositoryID;

            connection.IsPrivate = engine.IsUser;

            connection.ClearPasswordHistory();
        }
        
        public static bool IsLocalTemplateSupported(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            BaseConnectionDataSource ds = engine.DataSource;
            // Non-enterprise data sources always allow local templates, and so do IVAULT and
            // SQLite sources. Other sources defer to AllowLocalTemplates.
            if (!engine.DataSource.IsEnterpriseDataSource)
            {
                return true;
            }

            if (ds.DataSourceType == DataSourceType.IVAULT || ds.DataSourceType == DataSourceType.SQLite)
            {
                return true;
            }

            return ds.Context.DataSourceSettings.AllowLocalTemplates;
        }

        public static bool IsSharedTemplateSupported(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // SQLite and personal hub sources always allow shared templates. A non-enterprise
            // global engine that already has templates returns false. Otherwise both the data
            // source capability and the setting must allow them.
            if (engine.DataSource.IsSQLite || engine.DataSource.IsHubPersonal)
            {
                return true;
            }

            if (!engine.DataSource.IsEnterpriseDataSource && engine.IsGlobal && engine.HasTemplates)
            {
                return false;
            }

            return engine.DataSource.IsSharedTemplateSupported && engine.DataSourceSettings.AllowSharedTemplates;
        }

        public static void LegacyAddTemplate(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // Adds the template through the SharedEngine rather than the engine passed in.
            engine.SharedEngine.LegacyAddTemplate(connection);
        }

        /// <summary>
        /// Re-encrypts the three personal files. Only files that exist are read and rewritten. A
        /// null oldMasterKey treats the contents as plaintext, and a null newMasterKey writes
        /// plaintext. The decrypt and encrypt steps log failures and keep the current text instead
        /// of throwing.
        /// </summary>
        public static void RekeyMyPersonnalFiles(byte[] oldMasterKey, byte[] newMasterKey)
        {
            string decryptedMyPerso = null;
            string decryptedMyPersoPrivateKey = null;
            string decryptedMyPrivilegedAccount = null;

            string encryptedMyPerso = null;
            string encryptedMyPersoPrivateKey = null;
            string encryptedMyPrivilegedAccount = null;

            if (File.Exists(GetMyPersonalCredentialsFileName()))
            {         
                encryptedMyPerso = File.ReadAllText(GetMyPersonalCredentialsFileName());
            }
            if (File.Exists(GetMyPersonalPrivateKeyFileName()))
            {
                encryptedMyPersoPrivateKey = File.ReadAllText(GetMyPersonalPrivateKeyFileName());
            }
            if (File.Exists(GetMyPrivilegedAccountFileName()))
            {
                encryptedMyPrivilegedAccount = File.ReadAllText(GetMyPrivilegedAccountFileName());
            }

            if (oldMasterKey != null)
            {

                if (!string.IsNullOrEmpty(encryptedMyPerso))
                {
                    // The text is preset to the encrypted contents, so if both decrypt attempts
                    // throw, the original text is written back unchanged.
                    decryptedMyPerso = encryptedMyPerso;
                    try
                    {
                        decryptedMyPerso = Managed.DecryptWithKeyAsUtf8String(encryptedMyPerso, oldMasterKey);
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            // The fallback uses the import/export unprotect format, keyed with the
                            // Base64 form of the in-memory master key. A null result from it sets
                            // the variable to null, so the file is rewritten empty.
                            decryptedMyPerso = ImportExportHelper.Unprotect(encryptedMyPerso, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(encryptedMyPersoPrivateKey))
                {
                    decryptedMyPersoPrivateKey = encryptedMyPersoPrivateKey;
                    try
                    {
                        decryptedMyPersoPrivateKey = Managed.DecryptWithKeyAsUtf8String(encryptedMyPersoPrivateKey, oldMasterKey);                  
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            decryptedMyPersoPrivateKey = ImportExportHelper.Unprotect(encryptedMyPersoPrivateKey, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;                          
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(encryptedMyPrivilegedAccount))
                {
                    decryptedMyPrivilegedAccount = encryptedMyPrivilegedAccount;
                    try
                    {
                        decryptedMyPrivilegedAccount = Managed.DecryptWithKeyAsUtf8String(encryptedMyPrivilegedAccount, oldMasterKey);
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            decryptedMyPrivilegedAccount = ImportExportHelper.Unprotect(encryptedMyPrivilegedAccount, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
            }
            else
            {
                decryptedMyPerso = encryptedMyPerso;
                decryptedMyPersoPrivateKey = encryptedMyPersoPrivateKey;
                decryptedMyPrivilegedAccount = encryptedMyPrivilegedAccount;
            }
            if (newMasterKey != null)
            {
                if (!string.IsNullOrEmpty(decryptedMyPerso))
                {
                    try
                    {
                        // If encryption throws, the decrypted text remains in the variable and is
                        // written to disk as is.
                        decryptedMyPerso = Managed.EncryptWithKeyAsBase64String(decryptedMyPerso, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
                if (!string.IsNullOrEmpty(decryptedMyPersoPrivateKey))
                {
                    try
                    {
                        decryptedMyPersoPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedMyPersoPrivateKey, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
                if (!string.IsNullOrEmpty(decryptedMyPrivilegedAccount))
                {
                    try
                    {
                        decryptedMyPrivilegedAccount = Managed.EncryptWithKeyAsBase64String(decryptedMyPrivilegedAccount, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
            }

            if (encryptedMyPerso != null)
            {
                // The test is on the encrypted variable, so an existing empty file is rewritten
                // (empty), while a file that was absent stays absent.
                File.WriteAllText(GetMyPersonalCredentialsFileName(), decryptedMyPerso);
            }
            if (encryptedMyPersoPrivateKey != null)
            {
                File.WriteAllText(GetMyPersonalPrivateKeyFileName(), decryptedMyPersoPrivateKey);
            }

            if (encryptedMyPrivilegedAccount != null)
            {
                File.WriteAllText(GetMyPrivilegedAccountFileName(), decryptedMyPrivilegedAccount);
            }
        }
        
        public static void RemoveLocalTemplate(Connection connection, bool save = true)
        {
            if (connection == null)
            {
                return;
            }

            // Saving happens only when the entry was actually removed and save is true.
            // SaveTemplate passes false and saves after re-adding.
            if (OptionManager.Options.Templates.Remove(connection) && save)
            {
                OptionManager.SaveOptions();
            }
        }

        public static void ResetDefaultTypeTemplate(string defaultTemplateTypeId)
        {
            // Only the base file without a subtype is deleted. Subtype variants stay, and a
            // missing file is ignored.
            var templateFullName = GetDefaultTypeTemplateFileName(defaultTemplateTypeId, null);
            if (!File.Exists(templateFullName))
            {
                return;
            }

            File.Delete(templateFullName);
        }

        public static CredentialMyPersonalCredentialResolver ResolveMyDefaultCredentials(ConnectionEngine engine, CredentialResolveParameters credentialResolveParameters = null)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // The resolver is executed with the entry as both the connection and the credential
            // owner. When no parameters are given, default parameters are built from the entry.
            Connection conn = CreateMyPersonalCredentials(engine);
            if (conn == null)
            {
                // MyDefault doesn't exists
                return null;
            }

            CredentialMyPersonalCredentialResolver connResolver = new CredentialMyPersonalCredentialResolver(engine, conn.Credentials);
            connResolver.Execute(conn, conn, credentialResolveParameters == null ? new CredentialResolveParameters(conn) : credentialResolveParameters);

            return connResolver;
        }

        public static CredentialMyPrivilegedAccountResolver ResolveMyPrivilegedAccount(ConnectionEngine engine, CredentialResolveParameters credentialResolveParameters = null)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Same flow as ResolveMyDefaultCredentials, using the privileged account entry and its
            // own resolver type.
            Connection conn = CreateMyPrivilegedAccount(engine);
            if (conn == null)
            {
                // MyPrivilegedAccount doesn't exists
                return null;
            }

            CredentialMyPrivilegedAccountResolver connResolver = new CredentialMyPrivilegedAccountResolver(engine, conn.Credentials);
            connResolver.Execute(conn, conn, credentialResolveParameters == null ? new CredentialResolveParameters(conn) : credentialResolveParameters);

            return connResolver;
        }

        public static void SaveMyPersonalCredentialTypeTemplate(ConnectionEngine engine, Connection connection)
        {
            // Writes to the data source when supported and always also to the local file. The file
            // is encrypted with the master key only when one exists and the
            // ApplicationPasswordEncrypt option is on; otherwise MasterKey is null. Only
            // credentials are included, with no attachments, documentation or related entries.
            engine ??= EngineCurrencyManager.DataSourceEngine;

            if (engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                engine.DataSource.SaveMyPersonalCredentials(connection);
            }

            Connection[] connectionArray = { connection };
            var secureMasterKey = UnsafeAdvancedEncryptionManager.Masterkey != null && OptionManager.Options.ApplicationPasswordEncrypt ? Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey).ToSecureString() : null;
              ConnectionExportSettings settings = new ConnectionExportSettings
              {
                  IncludeCredentials = true,
                  IncludeAttachments = false,
                  IncludeDocumentation = false,
                  IncludeRelated = false,
                  MasterKey = secureMasterKey,
                  Version = RDMExportVersion.V9
              };

            ImportExportManager.ExportToRDMFile(engine, GetMyPersonalCredentialsFileName(), connectionArray, settings, false);
        }

        public static void SaveMyPrivilegedAccountTypeTemplate(ConnectionEngine engine, Connection connection)
        {
            // Same two-step save as the personal credentials, but without a default for a null
            // engine, so engine must not be null here.
            if (engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                engine.DataSource.SaveMyPrivilegedAccount(connection);
            }

            Connection[] connectionArray = { connection };
            var secureMasterKey = UnsafeAdvancedEncryptionManager.Masterkey != null && OptionManager.Options.ApplicationPasswordEncrypt ? Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey).ToSecureString() : null;
            ConnectionExportSettings settings = new ConnectionExportSettings
            {
                IncludeCredentials = true,
                IncludeAttachments = false,
                IncludeDocumentation = false,
                IncludeRelated = false,
                MasterKey = secureMasterKey,
                Version = RDMExportVersion.V9
            };

            ImportExportManager.ExportToRDMFile(engine, GetMyPrivilegedAccountFileName(), connectionArray, settings, false);
        }

        public static void SaveMyPersonalPrivateKeyTypeTemplate(ConnectionEngine engine, Connection connection)
        {
            // Same two-step save, writing the private key entry to its own file. The engine is
            // dereferenced directly.
            if (engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                engine.DataSource.SaveMyPersonalPrivateKey(connection);
            }
            Connection[] connectionArray = { connection };
            var secureMasterKey = UnsafeAdvancedEncryptionManager.Masterkey != null && OptionManager.Options.ApplicationPasswordEncrypt ? Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey).ToSecureString() : null;
              ConnectionExportSettings settings = new ConnectionExportSettings
              {
                  IncludeCredentials = true,
                  IncludeAttachments = false,
                  IncludeDocumentation = false,
                  IncludeRelated = false,
                  MasterKey = secureMasterKey,
                  Version = RDMExportVersion.V9
              };

            ImportExportManager.ExportToRDMFile(engine, GetMyPersonalPrivateKeyFileName(), connectionArray, settings, false);
        }

        public static void SaveTemplate(ConnectionEngine engine, Connection connection, bool addConnection = true)
        {
            if (connection == null)
            {
                return;
            }

            try
            {
                // The password history is saved before storing. For local templates,
                // remove-then-add replaces an existing entry, and the options are saved once at
                // the end. The finally block refreshes the template views even when the save
                // throws.
                ConnectionManager.DoSavePasswordHistory(engine, connection);

                if (connection.LocalTemplate)
                {
                    RemoveLocalTemplate(connection, false);

                    OptionManager.Options.Templates.Add(connection);

                    OptionManager.SaveOptions();
                }
                else
                {
                    engine.SaveTemplate(connection);
                }
            }
            finally
            {
                ActionService.RefreshTemplates(engine);
            }
        }

        /// <summary>
        /// Presents a TemplateSelector Frmallowing to use Intelligent add or select standard template.
        /// </summary>
        /// <param name="engine"></param>
        /// <returns></returns>
        public static Connection SelectAddEntryTemplate(ConnectionEngine engine, bool isOpenWithParameter = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Always copies the chosen template (copy true). Local templates are offered only when
            // the data source supports them.
            return SelectTemplate(engine, true, IsLocalTemplateSupported(engine), isOpenWithParameter);
        }

        public static Connection[] SelectHostConnectorTemplate(ConnectionEngine engine, Guid[] templatesID, bool multiSelect = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (templatesID == null || templatesID.Length == 0)
            {
                // With no IDs given, offers shared templates where the user has the Add right,
                // that are flagged for host entries and are session types. Local templates are
                // added unfiltered when supported, then quick-connect templates. This path ignores
                // multiSelect and always shows a single selection.
                List<Connection> templates = GetTemplatesWithPermission(engine, SecurityRoleRight.Add, true).Where(t => t.Template.UseInHostEntry && ConnectionDefinitionManager.IsSessionType(t)).ToList();
                    
                if (IsLocalTemplateSupported(engine))
                {
                    templates.AddRange(LocalTemplates);
                }
                
                QuickConnectManager.AddQuickConnectTemplates(engine, templates);

                return SelectHostTemplate(engine, false, templates.ToArray(), false);
            }

            SortableBindingList<Connection> sortedTemplates = new SortableBindingList<Connection>();

            // IDs with no matching template are skipped silently, and the rest are sorted by name
            // the same way as Templates().
            foreach (Guid id in templatesID)
            {
                var template = FindTemplate(engine, id.ToString());
                if (template != null)
                {
                    sortedTemplates.Add(template);
                }
            }

            sortedTemplates.Sort((aConnection1, aConnection2) => String.Compare(aConnection1.TemplateName.NullToEmpty(), aConnection2.TemplateName, StringComparison.InvariantCultureIgnoreCase));

            return SelectHostTemplate(engine, false, sortedTemplates.ToArray(), multiSelect);
        }

        /// <summary>
        /// Records each entry's current ID as its template source before an optional reset. Only
        /// direct children are handled. For example, a template with ID X yields TemplateSourceID X
        /// and a fresh ID.
        /// </summary>
        public static void SetTemplateSourceID(Connection connection, bool resetID)
        {
            connection.TemplateSourceID = connection.IDString;
            
            if (resetID)
            {
                Connection.ResetID(connection);
            }
            
            foreach (Connection childConnection in connection.Children)
            {
                childConnection.TemplateSourceID = childConnection.IDString;
                
                if (resetID)
                {
                    Connection.ResetID(childConnection);
                }
            }
        }

        public static void UpdateLocalMyCredentials(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Runs only for the current shared vault with database-stored credentials that have
            // not been loaded yet. It then refreshes the three local files from the data source.
            if (!engine.IsCurrentSharedVault)
            {
                return;
            }
            
            if (!engine.DataSource.SupportMyCredentialsStoredInDatabase || engine.Context.IsUserPersonalCredentialsLoaded)
            {
                return;
            }

            UpdatePersonalCredentials(engine, CreateMyPersonalCredentials, GetMyPersonalCredentialsFileName());
            UpdatePersonalCredentials(engine, CreateMyPrivilegedAccount, GetMyPrivilegedAccountFileName());
            UpdatePersonalCredentials(engine, CreateMyPersonalPrivateKey, GetMyPersonalPrivateKeyFileName());

            // The loaded flag is set to true only for Hub data sources, so other sources refresh
            // the files on every call.
            engine.Context.IsUserPersonalCredentialsLoaded = engine.DataSource.IsHub;
        }
        
        public static void UpdatePersonalCredentials(ConnectionEngine engine, Func<ConnectionEngine, bool, bool, Connection> createCredentialsFunction, string fileName)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (createCredentialsFunction == null)
            {
                return;
            }

            // The creator is called with allowNull and clone both false. An Empty-type result,
            // which is the marker written by the Clear methods, deletes the local file instead of
            // exporting.
            Connection conn = createCredentialsFunction(engine, false, false);
            if (conn == null)
            {
                return;
            }

            if (conn.ConnectionType == ConnectionType.Empty)
            {
                File.Delete(fileName);
                return;
            }

            Connection[] connectionArray = { conn };

            SecureString key = null;

            // Same master key rule as the Save methods: the key is used only when it exists and
            // ApplicationPasswordEncrypt is on.
            if (UnsafeAdvancedEncryptionManager.Masterkey != null && OptionManager.Options.ApplicationPasswordEncrypt)
            {
                key = Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey).ToSecureString();
            }

            var settings = new ConnectionExportSettings
            {
                IncludeCredentials = true,
                IncludeAttachments = false,
                IncludeDocumentation = false,
                IncludeRelated = false,
                MasterKey = key,
                Version = RDMExportVersion.V9
            };

            ImportExportManager.ExportToRDMFile(engine, fileName, connectionArray, settings, false);
        }

        public static bool VerifyMandatoryProperty(MandatoryPropertyEntity mandatoryProperty, string text)
        {
            // Empty text fails with the "mandatory" message. Otherwise the length rule picks one
            // of four messages. Any other result of VerifyLength returns true.
            if (string.IsNullOrEmpty(text))
            {
                UIService.ShowErrorMessage(string.Format(MsgResources.TheXIsMandatory, LocalizationManager.GetEnumText(mandatoryProperty.Property).ToLower()));
                return false;
            }

            switch (mandatoryProperty.VerifyLength(text.Length))
            {
                case MandatoryPropertyLengthResult.LengthTooShort:
                    UIService.ShowErrorMessage(string.Format(MsgResources.TheXMustHaveAtLeastYCharacters, LocalizationManager.GetEnumText(mandatoryProperty.Property).ToLower(), mandatoryProperty.MinimumLength));
                    return false;
                case MandatoryPropertyLengthResult.LengthTooLong:
                    UIService.ShowErrorMessage(string.Format(MsgResources.TheXMustHaveNoMoreThanYCharacters, LocalizationManager.GetEnumText(mandatoryProperty.Property).ToLower(), mandatoryProperty.MaximumLength));
                    return false;
                case MandatoryPropertyLengthResult.LengthNotInRange:
                    UIService.ShowErrorMessage(string.Format(MsgResources.TheXMustHaveBetweenYAndZCharacters, LocalizationManager.GetEnumText(mandatoryProperty.Property).ToLower(), mandatoryProperty.MinimumLength, mandatoryProperty.MaximumLength));
                    return false;
                case MandatoryPropertyLengthResult.LengthNotEqual:
                    UIService.ShowErrorMessage(string.Format(MsgResources.TheXMustHaveYCharacters, LocalizationManager.GetEnumText(mandatoryProperty.Property).ToLower(), mandatoryProperty.MinimumLength));
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Fills Group only when the template has none, so a stored template's own group wins. It
        /// mutates and returns the same instance, and a null template is returned as null.
        /// </summary>
        private static Connection ApplyCurrentGroup(Connection template, string currentGroup)
        {
            if (template == null || string.IsNullOrEmpty(currentGroup))
            {
                return template;
            }

            if (string.IsNullOrEmpty(template.Group))
            {
                template.Group = currentGroup;
            }

            return template;
        }

        private static Connection DoCreateDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string subTemplateId, bool allowNull, string currentGroup)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var fileName = GetDefaultTypeTemplateFileName(defaultTemplateTypeId, subTemplateId);
            // A stored file takes precedence, and only its first connection is used. A file that
            // does not deserialize to an array, or an empty array, returns null even when
            // allowNull is false.
            if (File.Exists(fileName))
            {
                if (!(SerializationManager.LoadObjectFromFile(fileName, typeof(Connection[])) is Connection[] templates))
                    return null;

                if (templates.Length == 0)
                {
                    return null;
                }

                Connection template = templates.FirstOrDefault();
                if (template == null)
                {
                    return null;
                }
                // With KeepTemplateNameOnUse, the new entry's Name is taken from the template
                // name.
                if (template.Template.KeepTemplateNameOnUse)
                {
                    template.Name = template.TemplateName;
                }
                
                template.RepositoryID = engine.RepositoryID;
                template.IsPrivate = engine.IsUser;
                
                return ApplyCurrentGroup(template, currentGroup);
            }

            if (allowNull)
            {
                return null;
            }

            // With no file, the descriptor families are tried in a fixed order and the first
            // TypeID match wins. An ID matching none of them yields a General entry.
            ConnectionTypeDescriptor descriptor = FindConnectionTypeDescriptorFromDefaultTypeTemplateID(engine, defaultTemplateTypeId);
            if (descriptor != null)
            {
                ConnectionType type = descriptor.ConnectionType;
                Connection template = ConnectionManager.CreateConnectionInstance(engine, type, false, true);
                template.ConnectionSubType = descriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }

            CredentialResolverConnectionTypeDescriptor reconnDescriptor = FindCredentialResolverConnectionTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (reconnDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                template.Credentials.CredentialType = reconnDescriptor.ConnectionType;
                template.Credentials.ConnectionSubType = reconnDescriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }

            DataEntryConnectionTypeDescriptor dataEntryDescriptor = FindDataEntryTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (dataEntryDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.DataEntry, false, true);
                template.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo(dataEntryDescriptor.ConnectionType, dataEntryDescriptor.SubType));

                return ApplyCurrentGroup(template, currentGroup);
            }

            ContactTypeDescriptor contactTypeDescriptor = FindContactTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (contactTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Contact, false, true);
                template.MetaInformation.ContactType = contactTypeDescriptor.ConnectionType;
                template.MetaInformation.ConnectionSubType = contactTypeDescriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }

            DocumentTypeDescriptor docTypeDescriptor = FindDocumentTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (docTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Document, false, true);
                template.Document.DocumentType = docTypeDescriptor.ConnectionType;
                template.Document.ConnectionSubType = docTypeDescriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }

            GroupConnectionTypeDescriptor groupTypeDescriptor = FindGroupTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (groupTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Group, false, true);
                template.GroupDetails.GroupType = groupTypeDescriptor.ConnectionType;
                template.GroupDetails.ConnectionSubType = groupTypeDescriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }
            
            SyncTypeDescriptor syncTypeDescriptor = FindSyncTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (syncTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Sync, false, true);
                template.Sync.SyncType = syncTypeDescriptor.ConnectionType;
                template.Sync.ConnectionSubType = syncTypeDescriptor.SubType;

                return ApplyCurrentGroup(template, currentGroup);
            }
            
            SessionToolConnectionTypeDescriptor sessionToolTypeDescriptor = FindSessionToolTypeDescriptorFromDefaultTypeTemplateID(defaultTemplateTypeId);
            if (sessionToolTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.SessionToolConnection, false, true);
                template.Tools.ConnectionType = sessionToolTypeDescriptor.ConnectionType;
                template.Tools.ConnectionSubType = sessionToolTypeDescriptor.SubType;
                
                return ApplyCurrentGroup(template, currentGroup);
            }
            
            PamTypeDescriptor pamTypeDescriptor = FindPamTypeDescriptorFromDefaultTypeTemplateID(engine, defaultTemplateTypeId);
            if (pamTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.PAM, false, true);
                template.PAM.PamType = pamTypeDescriptor.ConnectionType;
                template.PAM.ConnectionSubType = pamTypeDescriptor.SubType;
                // The PAM AnyIdentityTemplateID is assigned as is, while the provider branch below
                // turns null into an empty string.
                template.PAM.AnyIdentityTemplateID = pamTypeDescriptor.AnyIdentityTemplateID;
                
                return ApplyCurrentGroup(template, currentGroup);
            }
            
            PamProviderTypeDescriptor pamProviderTypeDescriptor = FindPamProviderTypeDescriptorFromDefaultTypeTemplateID(engine, defaultTemplateTypeId);
            if (pamProviderTypeDescriptor != null)
            {
                Connection template = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.PAMProvider, false, true);
                template.PAMProvider.PamType = pamProviderTypeDescriptor.ConnectionType;
                template.PAMProvider.ConnectionSubType = pamProviderTypeDescriptor.SubType;
                template.PAMProvider.AnyIdentityTemplateID = pamProviderTypeDescriptor.AnyIdentityTemplateID ?? string.Empty;
                
                return ApplyCurrentGroup(template, currentGroup);
            }

            return ApplyCurrentGroup(ConnectionManager.CreateConnectionInstance(engine, ConnectionType.General, false, true), currentGroup);
        }

        private static ConnectionTypeDescriptor FindConnectionTypeDescriptorFromDefaultTypeTemplateID(ConnectionEngine engine, string defaultTemplateTypeId)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // The first descriptor whose TypeID matches exactly is adapted to the engine with
            // ApplyEngine before being returned.
            foreach (ConnectionTypeDescriptor descriptor in ConnectionTypeManager.Descriptors)
            {
                if (descriptor.TypeID == defaultTemplateTypeId)
                {
                    return ConnectionTypeManager.ApplyEngine(engine, descriptor);
                }
            }

            return null;
        }

        private static ContactTypeDescriptor FindContactTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return ContactTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        private static CredentialResolverConnectionTypeDescriptor FindCredentialResolverConnectionTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return CredentialTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        private static DataEntryConnectionTypeDescriptor FindDataEntryTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return DataEntryConnectionTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        private static DocumentTypeDescriptor FindDocumentTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return DocumentTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        private static PamTypeDescriptor FindPamTypeDescriptorFromDefaultTypeTemplateID(ConnectionEngine engine, string defaultTemplateTypeId)
        {
            return PamTypeManager.GetDescriptors(engine, false).FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }
        
        private static PamProviderTypeDescriptor FindPamProviderTypeDescriptorFromDefaultTypeTemplateID(ConnectionEngine engine, string defaultTemplateTypeId)
        {
            return PamProviderTypeManager.GetDescriptors(engine, false).FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        private static GroupConnectionTypeDescriptor FindGroupTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return GroupConnectionTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }
        
        private static SessionToolConnectionTypeDescriptor FindSessionToolTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return SessionToolTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }
        
        private static SyncTypeDescriptor FindSyncTypeDescriptorFromDefaultTypeTemplateID(string defaultTemplateTypeId)
        {
            return SyncTypeManager.Descriptors.FirstOrDefault(d => d.TypeID == defaultTemplateTypeId);
        }

        /// <summary>
        /// Builds the file name from the type ID and the subtype joined by "_". For example, "X"
        /// with "Y" gives "X_Y.rdt", while "X_Y" with "Y" gives "X_Y.rdt" because it already ends
        /// with the subtype. A null or empty subtype gives "X.rdt". The suffix test is plain, so
        /// "AB" with "B" gives "AB.rdt".
        /// </summary>
        private static string GetDefaultTypeTemplateFileName(string defaultTemplateTypeId, string subTemplateId)
        {
            if (!string.IsNullOrEmpty(subTemplateId))
            {
                if (defaultTemplateTypeId != null && defaultTemplateTypeId.EndsWith(subTemplateId, StringComparison.Ordinal)) // If sub type is already in the TypeID
                {
                    return Path.Combine(FileManager.DefaultTypeTemplateDirectory, defaultTemplateTypeId + ".rdt");
                }
                subTemplateId = "_" + subTemplateId;
            }
            return Path.Combine(FileManager.DefaultTypeTemplateDirectory, defaultTemplateTypeId + subTemplateId + ".rdt");
        }

        /// <summary>
        /// Fixed file names in the local application directory, shared by the create, save, clear,
        /// rekey and update methods.
        /// </summary>
        private static string GetMyPersonalCredentialsFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "Credentials.rdt");
        }

        private static string GetMyPrivilegedAccountFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "PrivilegedAccount.rdt");
        }

        private static string GetMyPersonalPrivateKeyFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "PrivateKey.rdt");
        }

        /// <summary>
        /// A null entry counts as empty. A typed credential never counts as empty. An Unknown-type
        /// entry counts as empty when both its username and password are empty.
        /// </summary>
        private static bool IsEmptyMyDefault(Connection connection)
        {
            if (connection == null)
            {
                return true;
            }
            
            if (connection.Credentials.CredentialType != CredentialResolverConnectionType.Unknown)
            {
                return false;
            }

            return string.IsNullOrEmpty(connection.Credentials.UserName) && string.IsNullOrEmpty(connection.Credentials.Password);
        }

        private static void SaveDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string subTemplateId, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // A null connection writes an empty array instead of skipping the file.
            Connection[] conn = connection != null ? new[] { connection } : Array.Empty<Connection>();

            // No MasterKey is set and LogExport is on, unlike the personal credential saves. The
            // final export argument is true here, while the personal saves pass false.
            ConnectionExportSettings settings = new ConnectionExportSettings
            {
                IncludeCredentials = true,
                IncludeAttachments = false,
                IncludeDocumentation = false,
                LogExport = true,
                IncludeRelated = false
            };

            ImportExportManager.ExportToRDMFile(engine, GetDefaultTypeTemplateFileName(defaultTemplateTypeId, subTemplateId), conn, settings, true);
        }

        public static void ClearMyPersonalCredentials(ConnectionEngine engine)
        {
            // The file is deleted when present. Database-backed sources then store an Empty-type
            // marker with the default name instead, which the edit and update methods treat as
            // cleared.
            DeleteSafe(GetMyPersonalCredentialsFileName());

            if (!engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                return;
            }

            var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Empty, false, true);
            connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
            connection.Name = BusinessResources.CredentialSourceMode_MyDefault;

            engine.DataSource.SaveMyPersonalCredentials(connection);
        }

        public static void ClearMyPersonalPrivateKeyCredentials(ConnectionEngine engine)
        {
            // Same as ClearMyPersonalCredentials, but for the private key file and the private key
            // entry.
            DeleteSafe(GetMyPersonalPrivateKeyFileName());

            if (!engine.DataSource.SupportMyCredentialsStoredInDatabase)
            {
                return;
            }

            var connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.Empty, false, true);
            connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
            connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;

            engine.DataSource.SaveMyPersonalPrivateKey(connection);
        }

        public static bool EditDefaultTypeTemplate(ConnectionEngine engine, string defaultTemplateTypeId, string subTemplateId)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Goes through the string overload without reset, so the stored template keeps its ID.
            // Any ConnectionEditorResult saves, whether or not Edited is set. Any other result
            // returns false without saving.
            Connection connection = CreateDefaultTypeTemplate(engine, defaultTemplateTypeId, subTemplateId, false, string.Empty);
            
            ConnectionEditorParameters parameters = new ConnectionEditorParameters
            {
                Connection = connection,
                IsNew = false,
                ShowSidebar = true,
                ConnectionEditMode = ConnectionEditMode.EditCredentials
            };

            if (!(UIService.ShowConnectionEditor(engine, parameters) is ConnectionEditorResult))
            {
                return false;
            }

            SaveDefaultTypeTemplate(engine, defaultTemplateTypeId, subTemplateId, connection);

            return true;
        }

        /// <summary>
        /// An Empty marker is swapped for a new placeholder. A blank, untyped entry first asks the
        /// user for a credential type. Canceling the type choice or the editor deletes the local
        /// file only when the entry had been cleared. Only an edited result is saved, with
        /// TemplateName set to Name.
        /// </summary>
        public static bool EditMyPersonalCredentials(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (PolicyManager.Policy.DisableMyPersonalCredentials)
            {
                UIService.ShowErrorMessage(MsgResources.ActionDisabledByPolicy);
                return false;
            }

            engine ??= EngineCurrencyManager.DataSourceEngine;

            Connection connection = CreateMyPersonalCredentials(engine);

            bool clearedCredentials = connection.ConnectionType == ConnectionType.Empty;

            if (clearedCredentials)
            {
                connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
                connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
                connection.Name = BusinessResources.CredentialSourceMode_MyDefault;
            }

            if (IsEmptyMyDefault(connection))
            {
                // Cancelling the type choice goes through ClearCredentials, which deletes the file
                // only for a cleared entry.
                ICredentialTypeResult result = UIService.SelectCredentialType(engine);
                if (result.Canceled)
                {
                    ClearCredentials(engine, clearedCredentials, GetMyPersonalCredentialsFileName());
                    return false;
                }

                connection.Credentials.CredentialType = result.CredentialType;
                connection.Credentials.ConnectionSubType = result.ConnectionSubType;
            }

            ConnectionEditorParameters parameters = new ConnectionEditorParameters
            {
                Connection = connection,
                IsNew = false,
                ShowSidebar = true,
                ConnectionEditMode = ConnectionEditMode.EditCredentials,
                ConnectionEditMethod = ConnectionEditMethod.MyDefault,
                ShowGeneralTab = false,
                CanChangeType = true,
                IsMyDefaultCredentialsMode = true
            };

            if (!(UIService.ShowConnectionEditor(engine, parameters) is ConnectionEditorResult result2))
            {
                if (clearedCredentials)
                {
                    DeleteSafe(GetMyPersonalCredentialsFileName());
                }
                return false;
            }

            if (result2.Edited)
            {
                connection.TemplateName = connection.Name;
                SaveMyPersonalCredentialTypeTemplate(engine, connection);
            }

            return true;
        }

        public static bool EditMyPersonalPrivateKey(ConnectionEngine engine)
        {
            // The policy check comes before the engine check. Unlike the credentials editor, there
            // is no type prompt, the type can't be changed, and the private key type is fixed on
            // the placeholder.
            if (PolicyManager.Policy.DisableMyPersonalPrivateKey)
            {
                UIService.ShowErrorMessage(MsgResources.ActionDisabledByPolicy);
                return false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            Connection connection = CreateMyPersonalPrivateKey(engine);

            bool clearedCredentials = connection.ConnectionType == ConnectionType.Empty;

            if (clearedCredentials)
            {
          connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
          connection.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
          connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;
          connection.Name = BusinessResources.CreateMyDefaultPrivateKey_MyDefaultPrivateKey;
            }

            ConnectionEditorParameters parameters = new ConnectionEditorParameters
            {
                Connection = connection,
                IsNew = false,
                ShowSidebar = true,
                ConnectionEditMode = ConnectionEditMode.EditCredentials,
                ShowGeneralTab = false,
                CanChangeType = false,
                IsMyDefaultPrivateKeyMode = true
            };

            if (!(UIService.ShowConnectionEditor(engine, parameters) is ConnectionEditorResult result))
            {
                // A non-result from the editor deletes the private key file only when the entry
                // had been cleared.
                ClearCredentials(engine, clearedCredentials, GetMyPersonalPrivateKeyFileName());
                return false;
            }

            if (result.Edited)
            {
                connection.TemplateName = connection.Name;
                SaveMyPersonalPrivateKeyTypeTemplate(engine, connection);
            }

            return true;
        }


        public static Connection SelectTemplate(ConnectionEngine engine, Connection[] templates, bool isOpenWithParameters = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // On OK, the chosen template is looked up again by ID, copied and fully initialized.
            // An ID that no longer resolves returns null. Cancel returns null. Any other dialog
            // result yields a new General entry.
            var result = UIService.ShowSelectTemplate(engine, templates, true, false, false, isOpenWithParameters);
            switch (result.Result)
            {
                case DialogResult.OK:
                    var connection = FindTemplate(engine, result.TemplateId)?.Copy();
                    if (connection == null)
                        return null;

                    InitializeTemplateInstance(engine, connection);
                    connection.Template.UseCredentialsFromTemplate = result.UseCredentialsFromTemplate;

                    return connection;
                case DialogResult.Cancel:
                    return null;
            }

            return ConnectionManager.CreateConnectionInstance(engine, ConnectionType.General, true, true);
        }

        private static void ClearCredentials(ConnectionEngine engine, bool clearedCredentials, string filePath)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // File.Delete is called without an existence check. In .NET it does not throw for a
            // missing file in an existing directory.
            if (clearedCredentials && !string.IsNullOrEmpty(filePath))
            {
                File.Delete(filePath);
            }
        }

        private static void DeleteSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        public static Connection[] SelectHostTemplate(ConnectionEngine engine, bool keepId, Connection[] templates, bool multiSelect = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // On OK, each chosen template is copied and given a fresh ID with its template source
            // recorded. Cancel throws UserCancelConnectionException rather than returning null.
            // Any other result returns one new General entry.
            var (result, connections) = UIService.ShowSelectHostTemplate(engine, templates, true, multiSelect);
            switch (result)
            {
                case DialogResult.OK:
                    List<Connection> copiedConnections = new List<Connection>();
                    foreach(Connection con in connections)
                    {
                        Connection newConnection = con.Copy();
                        SetTemplateSourceID(newConnection,true);
                        copiedConnections.Add(newConnection);
                    }
                      return copiedConnections.ToArray();
                case DialogResult.Cancel:
                    throw new UserCancelConnectionException();
            }

            return new[] { ConnectionManager.CreateConnectionInstance(engine, ConnectionType.General, true, true) };
        }

        public static Connection SelectTemplateSessionTool()
        {
            return null;
        }

        public static Guid[] SelectTemplatesID(ConnectionEngine engine)
        {
            // Passes null as the template list. On OK it returns the chosen IDs, and on any other
            // result it returns null.
            var result = UIService.ShowSelectTemplate(engine, null, false, true, false, false);
            switch (result.Result)
            {
                case DialogResult.OK:
                    return result.TemplateIds;
            }

            return null;
        }
        
        /// <summary>
        /// Presents a TemplateSelector Frmallowing to use SelectTemplate or the Intelligent add.
        /// </summary>
        /// <returns></returns>
        public static Connection SelectTemplate(ConnectionEngine engine, bool copy = true, bool allowLocalTemplates = false, bool isOpenWithParameters = false, bool hideCredentialTemplateSelection = false, bool ignoreSystemVaultRestrictions = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var result = UIService.ShowSelectTemplate(engine, engine.Templates, true, false, allowLocalTemplates, isOpenWithParameters);
            switch (result.Result)
            {
                case DialogResult.OK:
                    var connection = FindTemplate(engine, result.TemplateId)?.Copy();
                    if (connection == null)
                        return null;

                    SetTemplateSourceID(connection, copy);

                    connection.Template.UseCredentialsFromTemplate = result.UseCredentialsFromTemplate;

                    return connection;
                case DialogResult.Cancel:
                    return null;
            }

            return ConnectionManager.CreateConnectionInstance(engine, ConnectionType.General, true, true);
        }
        #endregion
    }
}
