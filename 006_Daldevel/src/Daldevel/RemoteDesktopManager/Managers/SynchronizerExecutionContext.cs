/*
 * Adapts one ConnectionEngine, captured by the primary constructor, to the synchronizer's
 * execution context: each member hands its work to that engine, its data source, or the app's
 * manager, UI and log services. Entries are created through ConnectionManager and TemplateManager,
 * found in engine.Connections, and saved one at a time, with SaveConnections wrapping those saves
 * in the data source's batch. Folders are backslash-separated paths kept in each entry's Group,
 * and SplitGroupPath cuts them into names. The matching dialog answers without asking the user,
 * and the log members map onto LogManager's levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Synchronizers;
using Daldevel.RemoteDesktopManager.Kernel;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the 010 synchronizers ask of the app: the entries of one engine's data source, the app's log and its
    /// progress messages.
    /// </summary>
    public class SynchronizerExecutionContext(ConnectionEngine engine) : IBitwardenSynchronizerExecutionContext
    {
        public ConnectionEngine Engine => engine;

        /// <summary>
        /// Virtual groups are off for every synchronizer run through this context.
        /// </summary>
        public bool AllowVirtualGroups => false;

        public void AddLog(Connection source, string message)
        {
            // The data source ID is null when the engine has no data source; the vault comes from
            // the source entry, not from the engine.
            LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(source, engine.DataSource?.IDString, source.RepositoryID, message));
        }

        public void AddTag(string tag, Connection connection)
        {
            // Keywords are one space-separated string: adding "vpn" to "web  prod" gives "web prod
            // vpn", because the split drops the empty item and the join uses single spaces. A tag
            // already present (matched case-sensitively) leaves the string as it was.
            var keywords = SplitKeywords(connection.MetaInformation.Keywords);
            if (!keywords.Contains(tag))
                connection.MetaInformation.Keywords = string.Join(" ", keywords.Append(tag));
        }

        /// <summary>
        /// Null keywords become an empty array instead of throwing.
        /// </summary>
        private static string[] SplitKeywords(string keywords) => (keywords ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// The entry comes back as it was; no variables are replaced.
        /// </summary>
        public Connection ApplyVariables(Connection connection) => connection;

        /// <summary>
        /// Without a data source, both batch calls do nothing.
        /// </summary>
        public void BeginBatch() => engine.DataSource?.BeginBatch(engine);

        public void EndBatch() => engine.DataSource?.EndBatch(engine);

        /// <summary>
        /// The result was made on this engine's data source and vault.
        /// </summary>
        public bool CanProcessResults(SyncConnectionResult result)
        {
            // A missing data source or vault counts as the empty string, so a result with empty
            // IDs matches an engine that has no data source.
            return result.DataSourceId == (engine.DataSource?.IDString ?? string.Empty) && result.RepositoryId == (engine.DataSource?.RepositoryID ?? string.Empty);
        }

        public Connection CreateDefaultTypeTemplate(GroupConnectionType type, string groupPath)
        {
            var group = CreateGroupConnection(groupPath);
            group.GroupDetails.GroupType = type;
            return group;
        }

        public Connection CreateGroupConnection(string groupPath)
        {
            var group = CreateConnectionInstance(ConnectionType.Group);
            group.Group = groupPath;
            // For "Servers\Linux" the name becomes "Linux"; a null path gives an empty name, since
            // SplitGroupPath turns null into one empty item.
            group.Name = SplitGroupPath(groupPath).Last();
            return group;
        }

        public Connection CreateConnectionInstance(ConnectionType connectionType) => ConnectionManager.CreateConnectionInstance(engine, connectionType, false, true);

        public Connection CreateConnectionByTypeName(string connectionTypeName, string subType)
        {
            // The type name is matched case-insensitively; an unknown name returns null instead of
            // throwing, so callers must check for it.
            if (!Enum.TryParse<ConnectionType>(connectionTypeName, true, out var connectionType))
            {
                return null;
            }

            var connection = CreateConnectionInstance(connectionType);
            SetConnectionSubType(connection, subType);
            return connection;
        }

        public Connection CreateFromTemplate(string templateId, bool allowEmpty, ConnectionType defaultType) => TemplateManager.CreateFromTemplate(engine, templateId, allowEmpty, defaultType);

        public Connection FindTemplateByName(string name) => TemplateManager.FindTemplateByName(engine, name);

        public void DeleteConnection(Connection connection) => ConnectionManager.DeleteConnection(engine, connection);

        /// <summary>
        /// A null value expands to the empty string.
        /// </summary>
        public string ExpandEnvironmentVariables(string value) => Environment.ExpandEnvironmentVariables(value ?? string.Empty);

        public Connection FindConnectionGroup(string groupPath)
        {
            // Only group entries count, and their paths are compared case-insensitively; the first
            // match is returned, or null.
            return engine.Connections.Find(c => c.ConnectionType == ConnectionType.Group && string.Equals(c.Group, groupPath, StringComparison.OrdinalIgnoreCase));
        }

        public Connection[] GetAllConnections() => engine.Connections.ToArray();

        /// <summary>
        /// An entry with no OTP key gives null; otherwise only its key is copied into the OTPInfo.
        /// </summary>
        public OTPInfo GetConfiguredOTPInfo(Connection connection) => string.IsNullOrEmpty(connection.OTP.Key) ? null : new OTPInfo { Key = connection.OTP.Key };

        public Connection[] GetConnectionsFromCreationSource(string creationSource) => engine.Connections.FindAll(c => c.CreationSource == creationSource).ToArray();

        public IEnumerable<Connection> GetConnectionsInGroup(string group, bool excludeGroup)
        {
            // Descendants are matched on the path plus a backslash, so "Web" does not match
            // "WebApps\x". Entries whose Group equals the path itself are included only when
            // excludeGroup is false, and entries with a null Group are skipped.
            return engine.Connections.FindAll(c => c.Group != null && (c.Group.StartsWith(group + "\\", StringComparison.OrdinalIgnoreCase) || !excludeGroup && string.Equals(c.Group, group, StringComparison.OrdinalIgnoreCase)));
        }

        public string GetNameExpanded(Connection connection) => connection.GetNameExpanded(engine);

        public Connection[] GetSubConnections(Connection connection) => engine.FindSubConnections(connection);

        /// <summary>
        /// Runs the full sub-entry lookup only to test for at least one.
        /// </summary>
        public bool HasSubConnections(Connection connection) => engine.FindSubConnections(connection).Length > 0;

        public bool IsGroupDuplicate(Connection connection) => GroupConnectionTypeManager.IsDuplicate(engine, connection, validateTemp: true);

        /// <summary>
        /// The Hub data sources save the new entries at once.
        /// </summary>
        public bool IsMassSavingAllowed() => engine.DataSource != null && (engine.DataSource.IsHub || engine.DataSource.IsHubPersonal);

        /// <summary>
        /// The sub-entries follow their parent into its folder.
        /// </summary>
        public void MoveSubConnections(Connection connection)
        {
            // Each sub-entry is saved on its own, outside any batch.
            foreach (var subConnection in engine.FindSubConnections(connection))
            {
                subConnection.Group = connection.Group;
                SaveConnection(subConnection);
            }
        }

        /// <summary>
        /// After the results, the VPN that the synchronizer entry opened is closed as the entry says.
        /// </summary>
        public void PostProcessAction(SyncConnectionResult result)
        {
            // Only the first action's source is read. With no actions, no VPN, or a VPN whose mode
            // is None, nothing is closed.
            var source = result.Actions.FirstOrDefault()?.Source;
            var vpn = source?.VPN;
            if (vpn == null || vpn.Mode == VPNMode.None)
                return;

            ConnectionManager.CloseVPN(engine, source);
        }

        public void Refresh() => UIService.RefreshView();

        public bool SaveConnection(Connection connection) => engine.SaveConnection(connection, null, true, true, false);

        public void SaveConnections(Connection[] connectionsToSave)
        {
            // Because of the finally, EndBatch runs even when a save throws. A false result from
            // SaveConnection is not checked.
            BeginBatch();
            try
            {
                foreach (var connection in connectionsToSave)
                    SaveConnection(connection);
            }
            finally
            {
                EndBatch();
            }
        }

        /// <summary>
        /// Without a window the user's default answer takes every match.
        /// </summary>
        public bool ShowMatchingDialog(List<SyncMatchEntry> entries, out List<SyncMatchEntry> selectedEntries)
        {
            // The same list is handed back, so every proposed match is applied and the call
            // reports acceptance.
            selectedEntries = entries;
            return true;
        }

        /// <summary>
        /// UIService takes the counts before the message, the reverse order of this signature.
        /// </summary>
        public void ShowProgress(string message, int current, int total) => UIService.ShowBackgroundWaitProgress(current, total, message);

        public void HideProgress() => UIService.HideWaitProgress();

        public void ShowWaitProgress(string message, WaitProgressMode mode) => UIService.ShowWaitProgress(message, mode);

        public void ShowWaitProgress(string message) => UIService.ShowWaitProgress(message);

        public void HideWaitProgress() => UIService.HideWaitProgress();

        /// <summary>
        /// Empty segments are kept: "A\\B" gives "A", "" and "B", and null gives a single empty
        /// item.
        /// </summary>
        public string[] SplitGroupPath(string groupPath) => (groupPath ?? string.Empty).Split('\\');

        public void UnParentSubConnections(Connection[] connections) => ActionService.UnParentSubConnections(engine, connections);

        /// <summary>
        /// The port is appended to the host text, so "srv" with 3389 becomes "srv:3389".
        /// </summary>
        public void SetHostPort(Connection connection, int port) => connection.Host += ":" + port;

        public void SetConnectionSubType(Connection connection, string entrySubType) => connection.ConnectionSubType = entrySubType;

        public bool SetPropertyDirect(object source, string containerName, string propertyName, object value)
        {
            // With a container name, that property of the source is read first, and the value is
            // set on the object it returns. A missing container or property changes nothing and
            // returns false.
            var target = string.IsNullOrEmpty(containerName) ? source : source.GetType().GetProperty(containerName)?.GetValue(source);
            var property = target?.GetType().GetProperty(propertyName);
            property?.SetValue(target, value);
            return property != null;
        }

        /// <summary>
        /// The folders of the open Bitwarden vault.
        /// </summary>
        public string[] GetFolders(BitwardenCredentialMode credentialMode, bool isInitialized, PasswordManagerAccess.Bitwarden.Vault vault)
        {
            if (!isInitialized || vault == null)
                return Array.Empty<string>();

            // Folder names are taken from the accounts, with empty ones dropped and duplicates
            // removed.
            return vault.Accounts.Select(a => a.Folder).Where(f => !string.IsNullOrEmpty(f)).Distinct().ToArray();
        }

        /// <summary>
        /// The app's device ID at Bitwarden, made once and kept in the user defaults.
        /// </summary>
        public string GetBitwardenDeviceId()
        {
            var defaults = NSUserDefaults.StandardUserDefaults;
            // The ID is made on the first call and stored under BitwardenDeviceId in the standard
            // user defaults, so later calls and later launches reuse it.
            var id = defaults.StringForKey("BitwardenDeviceId");
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString();
                defaults.SetString(id, "BitwardenDeviceId");
            }

            return id;
        }

        public void ShowErrorMessage(string message) => UIService.ShowErrorMessage(message);

        public void LogDebug(string message) => LogManager.LogDebug(message);

        public void LogDebug(Exception exception) => LogManager.LogDebug(exception);

        /// <summary>
        /// Only the exception's message is logged, not its stack trace.
        /// </summary>
        public void LogError(Exception ex) => LogManager.LogError(ex.Message);

        /// <summary>
        /// Informational messages go to the debug log.
        /// </summary>
        public void LogInfo(string message) => LogManager.LogDebug(message);

        public void LogSilentError(string message) => LogManager.LogSilentError(message);

        public void LogSilentError(Exception exception) => LogManager.LogSilentError(exception);

        /// <summary>
        /// Goes to LogManager's debug-level error method, which logs without error handling.
        /// </summary>
        public void LogSilentErrorWithoutErrorHandling(Exception exception) => LogManager.LogDebugErrorWithoutErrorHandling(exception);
    }
}
