/*
 * Defines the host contract that synchronizers run against, building on the CSV import service
 * context. It covers connection storage (finding, saving, deleting, and listing by group or by
 * creation source) and group-path handling. It also covers sub-connection management, variable and
 * environment expansion, progress display, logging, and post-processing of sync results.
 */
using System;
using Daldevel.RemoteDesktopManager.Business.Entities;
using System.Collections;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Utils;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface ISynchronizerExecutionContext : Daldevel.RemoteDesktopManager.Business.Importers.ICsvImportServiceExecutionContext
    {
        bool AllowVirtualGroups { get; }
        void AddLog(Connection source, string message);
        /// <summary>
        /// Several lookups and factories here return nullable connections, so callers must handle
        /// null before using the result.
        /// </summary>
        Connection? ApplyVariables(Connection connection);
        void BeginBatch();
        bool CanProcessResults(SyncConnectionResult result);
        Connection? CreateDefaultTypeTemplate(GroupConnectionType type, string groupPath);
        Connection? CreateGroupConnection(string groupPath);
        void DeleteConnection(Connection connection);
        void EndBatch();
        string ExpandEnvironmentVariables(string value);
        Connection? FindConnectionGroup(string groupPath);
        Connection[] GetAllConnections();
        OTPInfo? GetConfiguredOTPInfo(Connection connection);
        Connection[] GetConnectionsFromCreationSource(string creationSource);
        IEnumerable<Connection> GetConnectionsInGroup(string group, bool excludeGroup);
        string GetNameExpanded(Connection connection);
        Connection[] GetSubConnections(Connection connection);
        bool HasSubConnections(Connection connection);
        void HideProgress();
        bool IsGroupDuplicate(Connection connection);
        bool IsMassSavingAllowed();
        /// <summary>
        /// Has the same signature as the inherited LogDebug(string), so one public method
        /// implements both.
        /// </summary>
        void LogDebug(string message);
        void LogError(System.Exception ex);
        void LogInfo(string message);
        void MoveSubConnections(Connection connection);
        void PostProcessAction(SyncConnectionResult result);
        void Refresh();
        bool SaveConnection(Connection connection);
        void SaveConnections(Connection[] connectionsToSave);
        /// <summary>
        /// Takes the candidate entries and returns the chosen subset through the out list; the bool
        /// result reports the dialog outcome.
        /// </summary>
        bool ShowMatchingDialog(List<SyncMatchEntry> entries, out List<SyncMatchEntry> selectedEntries);
        void ShowProgress(string message, int current, int total);
        void ShowWaitProgress(string v, WaitProgressMode statusbar);
        /// <summary>
        /// Breaks a group path into its parts as the host defines them, so synchronizers do not
        /// hard-code a separator.
        /// </summary>
        string[] SplitGroupPath(string groupPath);
        void UnParentSubConnections(Connection[] connections);
    }
}
