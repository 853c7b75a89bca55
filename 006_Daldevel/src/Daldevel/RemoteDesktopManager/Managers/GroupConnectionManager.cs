/*
 * Builds, searches, sorts and moves connection folders (groups). Folder paths are
 * backslash-separated, and a connection's Group string may list several folders separated by
 * semicolons. The list builders collect group connections from an array. They pass each distinct
 * path, with shared Hashtables and the result list, to an engine's SplitGroup, then order the list
 * through DoSortGroup and SortGroup. MoveConnections plans a move or copy, asks the user to
 * confirm merges or blocked moves, rewrites paths recursively into cloned connections, and saves
 * them in reverse order, or moves them on the server when the source is DVLS. SplitGroup memoizes
 * its results in two static dictionaries until ClearCache empties them.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Forms;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DaldevelData;
using System.Data;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class GroupConnectionManager
    {
        /// <summary>
        /// Split results keyed by the folder path after its trailing backslashes are trimmed, one
        /// dictionary for each removeEmptyEntries mode. SplitGroup hands out the cached arrays
        /// themselves, so a caller that changes an element changes every later result for that
        /// path.
        /// </summary>
        private static readonly Dictionary<string, string[]> splittedGroupCache = new Dictionary<string, string[]>();
        private static readonly Dictionary<string, string[]> splittedGroupWithoutEmptyEntriesCache = new Dictionary<string, string[]>();

        /// <summary>
        /// Empties both split caches, so the next SplitGroup call for any path splits it afresh.
        /// </summary>
        public static void ClearCache()
        {
            splittedGroupCache.Clear();
            splittedGroupWithoutEmptyEntriesCache.Clear();
        }

        /// <summary>
        /// Joins two paths with one backslash, dropping an empty side: ("A", "B") gives "A\B", ("",
        /// "B") gives "B", ("A", null) gives "A". When both are empty, g2 is returned as it is.
        /// </summary>
        public static string ConcatGroups(string g1, string g2)
        {
            if (string.IsNullOrEmpty(g1))
            {
                return g2;
            }

            if (string.IsNullOrEmpty(g2))
            {
                return g1;
            }

            return g1 + "\\" + g2;
        }

        /// <summary>
        /// Returns the group connections the engine's security lets the user add to.
        /// includeConnection is appended only when no such group has the same GroupMain, compared
        /// case-insensitively, so the current folder stays selectable even without add rights. A
        /// null or empty array, or a null includeConnection, yields an empty array.
        /// </summary>
        public static Connection[] GetAvailableGroups(ConnectionEngine engine, Connection[] allConnections, Connection includeConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (ArrayUtils.IsNullOrEmpty(allConnections) || includeConnection == null)
            {
                return Array.Empty<Connection>();
            }

            // CanAdd is awaited synchronously through Result, so this filter blocks once for each
            // group connection.
            Connection[] grps = allConnections.Where(c => c.ConnectionType == ConnectionType.Group && engine.Security.CanAdd(c).Result).ToArray();
            if (grps.All(g => string.Compare(g.GroupMain, includeConnection.GroupMain, StringComparison.OrdinalIgnoreCase) != 0))
            {
                grps = grps.Union(new[] { includeConnection }).ToArray();
            }

            return grps;
        }

        /// <summary>
        /// Same filter as the overload above, without forcing any extra folder into the result.
        /// </summary>
        public static Connection[] GetAvailableGroups(ConnectionEngine engine, Connection[] allConnections)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (ArrayUtils.IsNullOrEmpty(allConnections))
            {
                return Array.Empty<Connection>();
            }

            return allConnections.Where(c => c.ConnectionType == ConnectionType.Group && engine.Security.CanAdd(c).Result).ToArray();
        }

        /// <summary>
        /// Works in two passes over the same array. The first pass records each group connection
        /// under its path without trailing backslashes, keeping only the first connection for a
        /// path. The second pass sends each distinct GroupMain of an allowed entry type to
        /// SplitGroup on the matching engine, with both tables and the result list. A null engine
        /// or an empty array yields an empty list.
        /// </summary>
        public static List<Connection> GetConnectionGroupList(ConnectionEngine engine, Connection[] connections, bool showCredentialGroupOnly = false, bool loadCredentialsInSessions = true)
        {
            List<Connection> groupArray = new List<Connection>();
            if (engine == null)
            {
                return groupArray;
            }

            if (ArrayUtils.IsNullOrEmpty(connections))
            {
                return groupArray;
            }
            // Maps a trimmed folder path to the raw GroupMain of the group connection that claimed
            // it. A second group connection with the same trimmed path is not added to the list.
            Hashtable groupShortName = new Hashtable();

            foreach (Connection connection in connections)
            {
                if (string.IsNullOrEmpty(connection.GroupMain))
                {
                    continue;
                }

                string slashTrimmedGroupName = TrimSlash(connection.GroupMain);
                if (connection.ConnectionType == ConnectionType.Group && !groupShortName.ContainsKey(slashTrimmedGroupName))
                {
                    groupArray.Add(connection);
                    groupShortName.Add(slashTrimmedGroupName, connection.GroupMain);

                }
            }

            // Only read here, to skip a GroupMain already present. It is passed on to SplitGroup
            // with the list and groupShortName.
            Hashtable groupNames = new Hashtable();

            foreach (Connection connection in connections)
            {
                if (!string.IsNullOrEmpty(connection.GroupMain) && !groupNames.ContainsKey(connection.GroupMain))
                {
                    bool isAllowedConnectionType = false;
                    if (ConnectionDefinitionManager.IsSessionType(connection))
                    {
                        isAllowedConnectionType = true;
                    }
                    else if (ConnectionDefinitionManager.IsGroupType(connection))
                    {
                        isAllowedConnectionType = true;
                    }
                    else if (ConnectionDefinitionManager.IsDataEntryType(connection))
                    {
                        isAllowedConnectionType = true;
                    }
                    else if ((showCredentialGroupOnly || loadCredentialsInSessions) && ConnectionDefinitionManager.IsCredentialType(connection))
                    {
                        isAllowedConnectionType = true;
                    }

                    if (isAllowedConnectionType)
                    {
                        // Global connections go to the global engine and private ones to the user
                        // engine. If that engine is null, the connection falls through to the main
                        // engine.
                        if (connection.IsGlobal && engine.GlobalEngine != null)
                        {
                            engine.GlobalEngine.SplitGroup(connection.GroupMain, groupNames, groupShortName, groupArray);
                        }
                        else if (connection.IsPrivate && engine.UserEngine != null)
                        {
                            engine.UserEngine.SplitGroup(connection.GroupMain, groupNames, groupShortName, groupArray);
                        }
                        else
                        {
                            engine.SplitGroup(connection.GroupMain, groupNames, groupShortName, groupArray);
                        }
                    }
                }
            }
            // Sorts in place. A failing comparison is logged and swallowed in DoSortGroup, so the
            // list is still returned.
            DoSortGroup(engine, groupArray);
            return groupArray;
        }

        /// <summary>
        /// Delegates the lookup to the engine's FindConnectionsInGroup with the given group,
        /// exclude flag and filter.
        /// </summary>
        public static Connection[] GetConnectionsInGroup(ConnectionEngine engine, string currentGroup, bool excludeGroup, string filter = "", bool isPrivateVault = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            return engine.FindConnectionsInGroup(currentGroup, excludeGroup, filter);
        }

        public static List<Connection> GetCredentialGroupList(ConnectionEngine engine, Connection[] connections)
        {
            List<Connection> groupArray = new List<Connection>();
            Hashtable groupShortName = new Hashtable();
            Hashtable groupNames = new Hashtable();


            // An entry qualifies if it is a credential entry with a non-empty GroupMain, or if its
            // group details are marked as credential-only, whatever its GroupMain.
            foreach (Connection connection in connections)
            {
                if ((!string.IsNullOrEmpty(connection.GroupMain) && connection.ConnectionType == ConnectionType.CredentialEntry) || connection.GroupDetails.IsCredendialOnly)
                {
                    if (!groupNames.ContainsKey(connection.GroupMain))
                    {
                        engine.SplitGroup(connection.GroupMain, groupNames, groupShortName, groupArray);
                    }
                }
            }
            DoSortGroup(engine, groupArray);
            return groupArray;
        }

        /// <summary>
        /// Returns the group connections that sit directly in currentGroup, taken from the current
        /// UI engine. When group ends in a backslash, for example "A\" with one backslash, then
        /// "A\B" matches (one backslash) and "A\B\C" does not (two). "A" itself fails the
        /// StartsWith test.
        /// </summary>
        public static Connection[] GetGroupConnectionsInGroup(string currentGroup)
        {
            var connections = new List<Connection>();
            string group = StringUtils.EnsureTraillingSlash(currentGroup);
            int count = group.Count(g => g == '\\');
            foreach (Connection con in EngineCurrencyManager.CurrentUIEngine.Connections)
            {
                if (!string.IsNullOrEmpty(con.GroupMain) && con.ConnectionType == ConnectionType.Group && con.GroupMain.StartsWith(group, StringComparison.Ordinal))
                {
                    if (con.GroupMain.Count(g => g == '\\') - count == 0)
                    {
                        connections.Add(con);
                    }
                }
            }
            return connections.ToArray();
        }

        /// <summary>
        /// A group connection reports its parent folder, and any other connection reports its main
        /// folder. Variables are replaced only when resolveVariables is true and a group connection
        /// exists for that path; otherwise the raw path is returned.
        /// </summary>
        public static string GetGroupName(ConnectionEngine engine, Connection connection, bool resolveVariables = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var group = ConnectionDefinitionManager.IsGroupType(connection, false)
            ? connection.ParentGroupName
            : connection.GroupMain;

            if (string.IsNullOrEmpty(group))
            {
                return group;
            }

            if (!resolveVariables)
            {
                return group;
            }

            Connection groupConnection = engine.FindConnectionGroup(group);
            if (groupConnection != null)
            {
                group = VariableManager.ReplaceVariables(engine, group, groupConnection);
            }

            return group;
        }

        /// <summary>
        /// Like the credential list but keyed on ConnectionType.Credential rather than
        /// CredentialEntry. A null engine yields an empty list.
        /// </summary>
        public static List<Connection> GetSessionToolGroupList(ConnectionEngine engine, Connection[] connections)
        {
            if (engine == null)
            {
                return new List<Connection>();
            }

            List<Connection> groupArray = new List<Connection>();
            Hashtable groupShortName = new Hashtable();
            Hashtable groupNames = new Hashtable();


            foreach (Connection connection in connections)
            {
                if (!string.IsNullOrEmpty(connection.GroupMain) && connection.ConnectionType == ConnectionType.Credential && !groupNames.ContainsKey(connection.GroupMain))
                {
                    engine.SplitGroup(connection.GroupMain, groupNames, groupShortName, groupArray);
                }
            }

            DoSortGroup(engine, groupArray);

            return groupArray;
        }

        /// <summary>
        /// True only if groupID resolves to a group connection and the connection's ID is among the
        /// entries that the owning engine finds in that group's path.
        /// </summary>
        public static bool IsInGroup(ConnectionEngine engine, Guid groupID, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null)
            {
                return false;
            }

            (ConnectionEngine engine, Connection connection) endpointResult = engine.FindConnectionEx(groupID);
            // FindConnectionEx also returns the engine that holds the group, and the content
            // search below must run against that engine.
            engine = endpointResult.engine;
            var endpoint = endpointResult.connection;

            if (endpoint == null || !ConnectionDefinitionManager.IsGroupType(endpoint, false))
            {
                return false;
            }

            var connections = engine.FindConnectionsInGroup(endpoint.Group);
            if (ArrayUtils.IsNullOrEmpty(connections))
            {
                return false;
            }

            return connections.Any(c => c.ID.Equals(connection.ID));
        }


        /// <summary>
        /// Moves, or copies when copy is true, the folders named in groups and the given
        /// connections into newGroup. Up to two dialogs can cancel it before anything changes.
        /// Clones with rewritten paths are queued and then saved. For a DVLS source with an
        /// existing destination folder, non-sub entries are moved on the server instead. A non-null
        /// parent turns moved entries into sub connections of that parent.
        /// </summary>
        public static void MoveConnections(BaseConnectionDataSource datasource, IConnectionSource source, string newGroup, Connection[] connections, string[] groups, bool copy = false, Connection parent = null)
        {
            // Marks group connections that exist only for this move: folders with no group entry,
            // or folders merged into an existing one. Such connections are never queued for
            // saving.
            const string virtualFolderTag = "{68F45605-9DE7-473B-80DE-EB263D0AC299}";

            // True when destination lies strictly inside movedFolder, compared token by token and
            // case-sensitively. For destination "A\B\C" and moved "A\B", three tokens exceed two
            // and the first two match, so the result is true. For "A\BC" and moved "A\B", the
            // second tokens differ, so it is false.
            bool DetectUnmovable(string destination, string movedFolder)
            {
                string[] destinationFolders = destination.Split('\\');
                string[] movedFolderTokens = movedFolder.Split('\\');
                if (destinationFolders.Length <= movedFolderTokens.Length)
                {
                    return false;
                }

                for (int i = 0; i < movedFolderTokens.Length; ++i)
                {
                    if (destinationFolders[i] != movedFolderTokens[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            List<string> unmovableFolders = new List<string>();
            List<string> groupsToMoveNames = new List<string>();
            List<Connection> groupsToMove = new List<Connection>();
            var engine = datasource.Engine;
            // A folder is skipped when it is already the destination, when an earlier queued
            // folder is its ancestor, or when the destination lies inside it. The ancestor test
            // only sees folders that appear earlier in groups.
            foreach (var group in groups)
            {
                if (group == newGroup)
                {
                    continue;
                }
                if (groupsToMove.Any(x => group.StartsWith(x.Group + "\\", StringComparison.Ordinal)))
                {
                    continue;
                    // don't move this group because its parent is getting moved
                }
                if (DetectUnmovable(newGroup, group))
                {
                    unmovableFolders.Add(group);
                    continue;
                }

                // The virtual group created here takes the last path segment as its name, so "A\B"
                // is named "B".
                Connection g = engine.FindConnectionGroup(group);
                if (g == null)
                {
                    // create virtual group
                    g = ConnectionManager.CreateGroupConnection(engine, group);
                    g.Name = SplitGroup(group).Last();
                    g.Tag = virtualFolderTag;
                }
                groupsToMove.Add(g);
                groupsToMoveNames.Add(g.Name);
            }

            // Check if 2 folders are merged together
            if (engine.FindConnectionsInGroup(newGroup)
                    .Where(x => x.ConnectionType == ConnectionType.Group && x.ParentGroupName == newGroup)
                    .Where(x => groupsToMoveNames.Contains(x.Name)).Any())
            {
                // Any answer other than Yes aborts before anything is cloned or saved.
                if (UIService.ShowYesNoWarningMessage(MsgResources.AFolderOfTheSameNameAlreadyExistsAreYouSureYouWantToContinue) != DialogResult.Yes)
                {
                    return;
                }
            }

            // Check if sub connection group is child connection group.
            foreach (var connection in connections)
            {
                // An entry whose Group equals one of the moved folder paths exactly travels with
                // that folder's recursion instead. When parent is set, every entry is queued
                // directly.
                if (!groups.Contains(connection.Group) || parent != null)
                {
                    //normal connection
                    //parent window, no need to verify
                    groupsToMove.Add(connection);
                }
            }

            if (unmovableFolders.Any())
            {
                // OK continues the move. The blocked folders were already left out of
                // groupsToMove.
                if (UIService.ShowOKCancelWarningMessage(MsgResources.YouCannotMoveAParentFolderToItsChildFolder) == DialogResult.Cancel)
                {
                    return;
                }
            }

            Connection destGroup = engine.FindConnectionGroup(newGroup);
            // The server-side move applies only to a DVLS data source whose destination resolves
            // to a real group connection, and never to a copy.
            bool moveRemotely = engine.DataSource.IsDvls
                                                && destGroup != null && destGroup.ConnectionType == ConnectionType.Group
                                                && !copy;
            var connectionsToSave = new List<Connection>();

            // Returns null for a sub connection whose parent is also being moved, since it moves
            // with that parent. With a parent, the entry is re-parented under it and takes its
            // Group. Otherwise a sub connection is detached through UnParentConnection, falling
            // back to itself when that yields nothing.
            Connection ParentionnateConnection(Connection subConnection)
            {
                if (subConnection == null)
                {
                    return null;
                }

                Connection capture = subConnection;
                if (subConnection.IsSubConnection && connections.Any(i => string.Equals(i.IDString, capture.ParentID, StringComparison.OrdinalIgnoreCase)))
                {
                    return null;
                }

                if (parent != null)
                {
                    subConnection.Security.RoleOverride = SecurityRoleOverride.Parent;
                    subConnection.ParentID = parent.IDString;
                    subConnection.Group = parent.Group;
                    return subConnection;
                }

                if (subConnection.IsSubConnection)
                {
                    subConnection = ActionService.UnParentConnection(engine, subConnection).FirstOrDefault() ?? subConnection;
                }

                return subConnection;
            }

            // Sorting on IsSubConnection puts ordinary entries (false) before sub connections,
            // then orders by GroupMain. For a folder, the recursion queues its contents before the
            // folder itself.
            void MoveConnectionRecurse(string group, Connection[] entries, string oldGroup = null, bool moveRemotely = false)
            {
                entries = entries.OrderBy(c => c.IsSubConnection).ThenBy(c => c.GroupMain).ToArray();
                foreach (var c in entries)
                {
                    if (moveRemotely && !c.IsSubConnection)
                    {
                        // note: when moving remotely, move the connection group that contains it, not its path
                        if (datasource.Engine.DataSource is Daldevel.RemoteDesktopManager.Business.DataSources.RDMSConnectionDataSource rdmsDatasource)
                        {
                            string groupName = c.Group;
                            if (c.ConnectionType == ConnectionType.Group)
                            {
                                groupName = c.ParentGroupName;
                            }
                            // The server receives the entry's current folder, or the parent folder
                            // for a group connection, together with the destination. The entry is
                            // not queued for a local save.
                            rdmsDatasource.Client.MoveConnection(groupName, group, c.ID);
                            continue;
                        }
                    }

                    Connection destinationConnection;
                    if (c.ConnectionType == ConnectionType.Group)
                    {
                        // Builds the destination path: group "X" and name "B" give "X\B", and an
                        // empty group gives "B" once the backslashes are trimmed.
                        string path = (group + "\\" + c.Name).Trim('\\');
                        destinationConnection = c.Clone(shallow: !copy, renew: true);
                        var toMove = engine.FindConnectionsInGroup(c.Group, false, string.Empty);
                        // Collects only direct contents: subfolders whose parent is this folder,
                        // and non-folder entries whose main folder is this folder, excluding the
                        // folder itself. Deeper levels are reached through the recursion.
                        toMove = toMove.Where(x => x.ConnectionType == ConnectionType.Group && x.ParentGroupName == c.Group
                        || (x.ConnectionType != ConnectionType.Group && x.GroupMain == c.Group && x != c)).ToArray();
                        var oldGoup = destinationConnection.GroupMain;
                        destinationConnection.Group = path;
                        destinationConnection.ResetGroupMain(path);
                        // The old GroupMain is passed as oldGroup, so each child replaces that
                        // exact folder in its Group list instead of consulting the tree selection.
                        MoveConnectionRecurse(destinationConnection.GroupMain, toMove.ToArray(), oldGoup);
                        // When the destination already holds a different folder at the same path,
                        // the clone is deleted and tagged virtual, so only its contents land in
                        // the existing folder.
                        if (engine.FindConnectionsInGroup(group).Any(x => x.ConnectionType == ConnectionType.Group && x.Group == path && x.ID != c.ID) && (c.Tag as string) != virtualFolderTag)
                        {
                            ConnectionManager.DeleteConnection(engine, destinationConnection);
                            destinationConnection.Tag = virtualFolderTag;
                        }
                    }
                    else
                    {
                        (ConnectionEngine, Connection) sdq = engine.FindConnectionEx(c.ID);
                        Connection srcSubConnection = sdq.Item2;
                        Connection[] subConnections = engine.FindSubConnections(srcSubConnection);

                        destinationConnection = srcSubConnection?.Clone(shallow: !copy, renew: true);

                        if (destinationConnection == null)
                        {
                            continue;
                        }
                        // Re-parenting applies only to entries without sub connections. An entry
                        // with sub connections keeps its parent link as it is.
                        if (ArrayUtils.IsNullOrEmpty(subConnections))
                        {
                            destinationConnection = ParentionnateConnection(destinationConnection);
                        }
                        if (destinationConnection == null)
                        {
                            continue;
                        }

                        bool resetGroupMain = false;
                        // A recursive call knows the exact folder being replaced. At the top level
                        // the folder comes from the selected tree nodes, which tells the move
                        // which of several listed folders is leaving.
                        var groupHolder = oldGroup != null ? oldGroup.ToSingleArray() : GetGroupHolder(c, group);

                        // replace only the coresponding group holder in a group list
                        var splittedGroup = destinationConnection.Group.Split(';');
                        // Only the first matching entry is replaced. For example, Group "A;B\C"
                        // with holder "B\C" and destination "X" becomes "A;X", and GroupMain is
                        // reset too when it was "B\C".
                        for (int i = 0; i < splittedGroup.Length; i++)
                        {
                            if (groupHolder != null && groupHolder.Contains(splittedGroup[i]))
                            {
                                if (destinationConnection.GroupMain == splittedGroup[i])
                                {
                                    resetGroupMain = true;
                                    destinationConnection.ResetGroupMain(group);
                                }
                                splittedGroup[i] = group;
                                break;
                            }
                        }

                        destinationConnection.Name = copy ? ConnectionManager.FormatCopyName(engine, c, group) : c.Name;
                        // Distinct removes duplicates, so moving "A" of "X;A" into "X" leaves just
                        // "X".
                        destinationConnection.Group = string.Join(";", splittedGroup.Distinct());

                        // Sub connections take the new Group and point at the clone's IDString.
                        // Their main folder is reset only when the parent's was.
                        foreach (var s in subConnections.OrEmpty())
                        {
                            Connection destinationSubConnection = s.Clone(shallow: !copy);
                            destinationSubConnection.Group = destinationConnection.Group;
                            destinationSubConnection.ParentID = destinationConnection.IDString;
                            if (resetGroupMain)
                            {
                                destinationSubConnection.ResetGroupMain(group);
                            }
                            connectionsToSave.Add(destinationSubConnection);
                        }
                    }
                    // A fresh clone has no tag of its own, so the source's tag decides whether a
                    // virtual folder is skipped.
                    if (((destinationConnection.Tag ?? c.Tag) as string) != virtualFolderTag)
                        connectionsToSave.Add(destinationConnection);
                }
            }            // Save the connection with the new group in the destination engine.

            MoveConnectionRecurse(newGroup, groupsToMove.ToArray(), moveRemotely: moveRemotely);

            // Reversing the queue saves each folder before the entries queued during its
            // recursion, and each parent before the sub connections queued ahead of it.
            connectionsToSave.Reverse();
            connectionsToSave.ForEach(x =>
            {
                // An offline copy is saved as a new entry to be created once the engine is back
                // online.
                if (copy && engine.IsOffline)
                {
                    x.OfflineAction = OfflineAction.Create;
                }
                ConnectionManager.DataSource.ResolvePasswords(engine, x);
                engine.SaveConnection(x, save: true);
            });
        }

        /// <summary>
        /// Finds which folder the moving connection was selected from in the active tree: the
        /// personal tree, the global tree, or the all-connections tree. It keeps selected nodes
        /// whose connection is in the tree's current set and whose folder is not already groupName.
        /// Without a main form or tree, the result is an empty array.
        /// </summary>
        private static string[] GetGroupHolder(Connection connection, string groupName)
        {
            ITreeConnectionSource source;
            if (PrivateConnectionManager.IsCurrent)
            {
                source = UIService.FrmMain?.PersonalConnectionSource;
            }
            else if (GlobalConnectionManager.IsCurrent)
            {
                source = UIService.FrmMain?.GlobalConnectionSource;
            }
            else
            {
                source = UIService.FrmMain?.CurrentAllConnectionTree;
            }

            IEnumerable<ITreeListNode> nodes = null;

            if (source != null)
            {
                var currentIDs = source.CurrentConnections.Select(c => c.ID).ToList();

                nodes = source.CurrentSelectedNodes.Where(n =>
                {
                    var conn = n.Tag as Connection;

                    return conn != null && currentIDs.Contains(conn.ID);
                });
            }

            // A sub connection node sits under its parent connection's node, so its folder is two
            // levels up. For other nodes the folder is the direct parent.
            if (connection.IsSubConnection)
            {
                return nodes?.Where(n =>
                {
                    var conn = n.Tag as Connection;

                    return conn != null && conn.ID == connection.ID && n.ParentNode.ParentNode.Tag.ToString() != groupName;
                })
                .Select(x => HandleGroupListNodeSelection(x))
                .OfType<string>()
                .ToArray()
                ?? Array.Empty<string>();
            }
            else
            {
                return nodes?.Where(n =>
                {
                    var conn = n.Tag as Connection;

                    return conn != null && conn.ID == connection.ID && n.ParentNode.Tag.ToString() != groupName;
                })
                .Select(x => HandleGroupNodeSelection(x))
                .OfType<string>()
                .ToArray()
                ?? Array.Empty<string>();
            }
        }
        /// <summary>
        /// A folder node tagged with an int maps to an empty folder path; otherwise the node's tag
        /// is returned. Non-string tags are dropped by the OfType filter in GetGroupHolder.
        /// </summary>
        private static object HandleGroupListNodeSelection(ITreeListNode node)
        {
            return node.ParentNode.ParentNode.Tag is int ? string.Empty : node.ParentNode.ParentNode.Tag;
        }

        /// <summary>
        /// Same mapping as above, one level up, for nodes that are not sub connections.
        /// </summary>
        private static object HandleGroupNodeSelection(ITreeListNode node)
        {
            return node.ParentNode.Tag is int ? string.Empty : node.ParentNode.Tag;
        }

        /// <summary>
        /// Rewrites every folder in the Group list that equals oldGroup or lies under it. With
        /// oldGroup "A" and newGroup "X", "A" becomes "X", "A\B" becomes "X\B", and "AB" is
        /// unchanged because of the appended backslash. An empty oldGroup prefixes newGroup to
        /// every folder. The result is re-sorted by ToGroup.
        /// </summary>
        public static void ReplaceStartGroup(Connection connection, string oldGroup, string newGroup)
        {
            if (connection == null)
            {
                return;
            }

            var splittedGroup = connection.Group.Split(';');
            List<string> finalGroup = new List<string>();

            foreach (var k in splittedGroup)
            {
                if (k == oldGroup)
                {
                    finalGroup.Add(newGroup);
                }
                else if (string.IsNullOrEmpty(oldGroup))
                {
                    finalGroup.Add(ConcatGroups(newGroup, k));
                }
                else if ((k + "\\").StartsWith(oldGroup + "\\", StringComparison.Ordinal))
                {
                    finalGroup.Add(ConcatGroups(newGroup, k.Substring(oldGroup.Length + 1)));
                }
                else
                {
                    finalGroup.Add(k);
                }
            }

            connection.Group = GroupConnectionManager.ToGroup(finalGroup);
        }

        /// <summary>
        /// Splits a folder into its individual folder hierarchy for caching purposes.
        /// </summary>
        /// <param name="folder">Connection folder.</param>
        /// <param name="removeEmptyEntries"><c>True</c> to skip empty strings.</param>
        /// <returns>Connection folders.</returns>
        public static string[] SplitGroup(string folder, bool removeEmptyEntries = false)
        {
            // An empty path splits to nothing when removeEmptyEntries is true, or to a single
            // empty string otherwise. This case is not cached.
            if (string.IsNullOrEmpty(folder))
            {
                return removeEmptyEntries ? Array.Empty<string>() : new[] { string.Empty };
            }

            // Trimming first lets "A\B\" and "A\B" share a cache entry. "A\\B" splits to "A", "",
            // "B", or to "A", "B" when removeEmptyEntries is true.
            folder = folder.TrimEnd('\\');
            string[] splittedGroupValues;
            if (removeEmptyEntries)
            {
                if (splittedGroupWithoutEmptyEntriesCache.TryGetValue(folder, out splittedGroupValues))
                {
                    return splittedGroupValues;
                }
                else
                {
                    splittedGroupValues = folder.Split('\\', StringSplitOptions.RemoveEmptyEntries);
                    splittedGroupWithoutEmptyEntriesCache.Add(folder, splittedGroupValues);
                }
            }
            else
            {
                if (splittedGroupCache.TryGetValue(folder, out splittedGroupValues))
                {
                    return splittedGroupValues;
                }
                else
                {
                    splittedGroupValues = folder.Split('\\');
                    splittedGroupCache.Add(folder, splittedGroupValues);
                }
            }

            return splittedGroupValues;
        }

        /// <summary>
        /// Resolves every folder along a path into a group connection, dropping the last level when
        /// isFolder is true. A missing folder becomes a virtual group connection unless allowNull
        /// is true, in which case it is left out, so the result can be shorter than the path. A
        /// null engine yields an empty array.
        /// </summary>
        public static Connection[] SplitInGroupConnections(ConnectionEngine engine, string groupName, bool allowNull, bool isFolder = false)
        {
            if (engine == null)
            {
                return Array.Empty<Connection>();
            }

            var groups = Connection.SplitGroup(groupName);
            if (isFolder && groups.Length > 0) // remove last (=this) folder from list
            {
                Array.Resize(ref groups, groups.Length - 1);
            }
            var connections = new List<Connection>();

            foreach (var group in groups)
            {
                Connection connection = engine.FindConnectionGroup(group);

                if (connection == null && !allowNull)
                {
                    connection = ConnectionManager.CreateVirtualGroupConnection(engine, group);
                }

                if (connection != null)
                {
                    connections.Add(connection);
                }
            }

            return connections.ToArray();
        }

        /// <summary>
        /// Looks each path up among the given connections, not in the engine, taking the first
        /// group connection whose Groups include it. Every level falls back to a virtual group
        /// connection, so the result has one entry for each path returned.
        /// </summary>
        public static Connection[] SplitInGroupConnections(ConnectionEngine engine, List<Connection> connections, string groupName, bool isFolder)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connections == null)
            {
                return Array.Empty<Connection>();
            }

            var groups = Connection.SplitGroup(groupName);
            if (isFolder && groups.Length > 0) // remove last (=this) folder from list
            {
                Array.Resize(ref groups, groups.Length - 1);
            }

            var list = new List<Connection>();
            foreach (var group in groups)
            {
                Connection connection = connections.FirstOrDefault(
                    c => c.ConnectionType == ConnectionType.Group &&
                         c.Groups.Contains(group)) ?? ConnectionManager.CreateVirtualGroupConnection(engine, group);

                list.Add(connection);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Joins folders into a Group string sorted with the default string comparer, so {"B", "A"}
        /// gives "A;B". A null or empty sequence gives an empty string.
        /// </summary>
        public static string ToGroup(IEnumerable<string> groups)
        {
            var grps = groups?.ToArray();

            if (ArrayUtils.IsNullOrEmpty(grps))
            {
                return string.Empty;
            }

            return grps.OrderBy(t => t).Aggregate((p, n) => p + ";" + n);
        }

        /// <summary>
        /// Drops the last path segment after trimming trailing backslashes: "A\B\" gives "A", and
        /// "A" gives an empty string.
        /// </summary>
        public static string TrimLastGroup(string group)
        {
            if (string.IsNullOrEmpty(group))
            {
                return group;
            }

            group = TrimSlash(group);

            int index = group.LastIndexOf('\\');
            return index >= 0 ? group.Substring(0, index) : string.Empty;
        }

        public static string TrimSlash(string item)
        {
            return string.IsNullOrEmpty(item) ? item : item.TrimEnd('\\');
        }

        /// <summary>
        /// A comparison that throws is logged and swallowed, and the list keeps whatever order Sort
        /// left it in.
        /// </summary>
        private static void DoSortGroup(ConnectionEngine engine, List<Connection> groupArray)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            try
            {
                groupArray.Sort((a, b) => SortGroup(engine, a, b));
            }
            catch (Exception ex)
            {
                LogManager.LogError(ex);
            }
        }

        /// <summary>
        /// Orders nulls first, then group connections before others. Entries with different parent
        /// folders are then ordered so that a folder comes before anything whose parent path begins
        /// with its path. Entries with the same parent are ordered by higher SortPriority (folders
        /// only), then by name. For GroupMain "X" (parent "") against "X\Y" (parent "X"), "X"
        /// starts with "X", so "X" sorts first.
        /// </summary>
        private static int SortGroup(ConnectionEngine engine, Connection connectionA, Connection connectionB)
        {
            if (connectionA == null && connectionB == null)
            {
                return 0;
            }

            if (connectionA == null)
            {
                return -1;
            }

            if (connectionB == null)
            {
                return 1;
            }

            //always put Connection.ConnectionType.Group before
            if (connectionA.ConnectionType == ConnectionType.Group && connectionB.ConnectionType != ConnectionType.Group)
            {
                return -1;
            }

            if (connectionB.ConnectionType == ConnectionType.Group && connectionA.ConnectionType != ConnectionType.Group)
            {
                return 1;
            }

            string groupA = VariableManager.ReplaceVariables(engine, connectionA.ParentGroupName, connectionA);
            string groupB = VariableManager.ReplaceVariables(engine, connectionB.ParentGroupName, connectionB);
            string nameA = VariableManager.ReplaceVariables(engine, connectionA.GroupMain, connectionA);
            string nameB = VariableManager.ReplaceVariables(engine, connectionB.GroupMain, connectionB);

            // Without an ancestor relation between the two, the resolved parent paths decide the
            // order on their own.
            if (groupA != groupB)
            {
                if (groupA.StartsWith(StringUtils.NullToEmpty(nameB), StringComparison.Ordinal))
                {
                    return 1;
                }
                if (groupB.StartsWith(StringUtils.NullToEmpty(nameA), StringComparison.Ordinal))
                {
                    return -1;
                }
                return SortString(groupA, groupB);
            }

            if (connectionA.ConnectionType == ConnectionType.Group && connectionB.ConnectionType == ConnectionType.Group)
            {
                //compare priority
                int priorityA = connectionA.SortPriority;
                int priorityB = connectionB.SortPriority;

                if (priorityA > priorityB)
                {
                    return -1;
                }

                if (priorityA < priorityB)
                {
                    return 1;
                }
            }
            return SortString(nameA, nameB);
        }

        /// <summary>
        /// Empty strings sort first. The option then picks a culture-aware, case-insensitive
        /// comparison or the alphanumeric comparator, both using the tree view culture.
        /// </summary>
        private static int SortString(string groupA, string groupB)
        {
            if (string.IsNullOrEmpty(groupA) && string.IsNullOrEmpty(groupB))
            {
                return 0;
            }

            if (string.IsNullOrEmpty(groupA))
            {
                return -1;
            }

            if (string.IsNullOrEmpty(groupB))
            {
                return 1;
            }

            if (OptionManager.Options.UseDefaultSort)
            {
                return string.Compare(StringUtils.NullToEmpty(groupA), StringUtils.NullToEmpty(groupB), LocalizationManager.TreeViewCultureInfo, CompareOptions.IgnoreCase);
            }

            return AlphaNumericComparator.Compare(StringUtils.NullToEmpty(groupA), StringUtils.NullToEmpty(groupB), LocalizationManager.TreeViewCultureInfo);
        }
    }
}
