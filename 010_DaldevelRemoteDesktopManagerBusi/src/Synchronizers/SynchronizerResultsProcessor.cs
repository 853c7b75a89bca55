/*
 * Applies the outcome of a finished synchronization run to the stored connections through an
 * ISynchronizerExecutionContext. ProcessResult returns an empty log unless every task completed,
 * at least one action exists and the context accepts the result. Otherwise it opens a batch and
 * works through each action in turn: it saves added item-ID entries, then handles deletions, moves
 * to the mismatch destination group, expirations and updates, and finally inserts new connections.
 * Each step reports progress, and every change goes both to the context log and to the returned
 * SyncConnectionLog. An exception stops the remaining work and is logged silently; the finally
 * block ends the batch, hides progress and runs post-processing, and then the context is
 * refreshed.
 */
using System.Linq;
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    /// <summary>
    /// Holds no state; all the work goes through the context passed to the static ProcessResult.
    /// </summary>
    public class SynchronizerResultsProcessor
    {
        public static SyncConnectionLog ProcessResult(ISynchronizerExecutionContext context, SyncConnectionResult result)
        {
            SyncConnectionLog connectionLog = new SyncConnectionLog();
            
            // Incomplete or empty runs change nothing: for example, TaskCount 3 with
            // CompletedTaskCount 2 returns the empty log without touching any connection.
            if (result.TaskCount != result.CompletedTaskCount || result.Actions.Length == 0 || !context.CanProcessResults(result))
            {
                return connectionLog;
            }
            
            // BeginBatch pairs with EndBatch in the finally block, so the batch is closed even
            // when a save throws.
            context.BeginBatch();

            try
            {
                int total = result.Actions.Length;
                int i = 0;
                foreach (var action in result.Actions)
                {
                    // FoundConnections only feeds this count message and may be null or empty, in
                    // which case no message is added.
                    if (action.FoundConnections != null && action.FoundConnections.Length > 0)
                    {
                        connectionLog.AddMessage($"Found entries: {action.FoundConnections.Length}");
                    }
                    
                    i++;
                    string progressComplement = string.Empty;
                    // The position suffix appears only when there are several actions; the second
                    // of three gives " [2/3] - ".
                    if (total > 1)
                    {
                        progressComplement = string.Format(" [{0}/{1}] - ", i, total);
                    }

                    // subtotal and u are reset for each phase, so progress restarts at 1 of that
                    // phase's own count.
                    int subtotal = action.AddedItemIDConnections.Length;
                    int u = 0;
                    foreach (var conn in action.AddedItemIDConnections)
                    {
                        u++;
                        context.ShowProgress($"{UIResources.lblSynchronizer} - {UIResources.lblAdding}..." + progressComplement, u, subtotal);
                        // Added item-ID entries are logged against the connection itself, while
                        // every later phase logs against action.Source.
                        context.SaveConnection(conn);
                        string message = string.Format(BusinessResources.LogMessage_SyncAddedItemIDConnectionX, context.GetNameExpanded(conn));
                        context.AddLog(conn, message);
                        connectionLog.AddMessage(message);
                    }


                    subtotal = action.DeletedConnections.Length;
                    u = 0;
                    foreach (var conn in action.DeletedConnections)
                    {
                        u++;
                        context.ShowProgress($"{UIResources.lblSynchronizer} - {MsgResources.Deleting}" + progressComplement, u, subtotal);
                        // An entry without a legacy parent is deleted together with its
                        // sub-connections, which are collected before the entry is deleted and
                        // removed after it.
                        if(conn.TempConnectionData.ParentLegacy == null)
                        {
                            var sub = context.GetSubConnections(conn);
                            context.DeleteConnection(conn);
                            sub.ForEach(c => context.DeleteConnection(c));
                        }
                        else
                        {
                            // A legacy child is not deleted as a record of its own; it is removed
                            // from the parent's child list, and saving the parent stores that
                            // removal.
                            var parent = conn.TempConnectionData.ParentLegacy;
                            parent.RemoveChildLegacy(conn);
                            context.SaveConnection(parent);
                        }

                        string message = string.Format(BusinessResources.LogMessage_SyncDeletedConnectionX, context.GetNameExpanded(conn));
                        context.AddLog(action.Source, message);
                        connectionLog.AddMessage(message);
                    }

                    subtotal = action.MovedConnections.Length;
                    u = 0;
                    foreach (var conn in action.MovedConnections)
                    {
                        u++;
                        context.ShowProgress($"{UIResources.lblSynchronizer} - {MsgResources.Moving}" + progressComplement, u, subtotal);
                        // Before regrouping, the entry is detached: a sub-connection is
                        // unparented, and a legacy child is unparented and taken out of its parent
                        // only when a parent is set.
                        if (conn.IsSubConnection)
                        {
                            context.UnParentSubConnections(conn.ToSingleArray());
                        }
                        else if (conn.IsChildLegacy)
                        {
                            var parent = conn.TempConnectionData.ParentLegacy;
                            if (parent != null)
                            {
                                context.UnParentSubConnections(conn.ToSingleArray());
                                parent.RemoveChildLegacy(conn);
                                context.SaveConnection(parent);
                            }
                        }
                        // Every current group gets the destination group as a prefix; destination
                        // Archive with groups A and B\C gives Archive\A;Archive\B\C, and a
                        // non-virtual entry with no groups ends up with an empty Group.
                        string newGroups = string.Empty;

                        if (conn.ConnectionType == ConnectionType.VirtualGroup)
                        {
                            newGroups = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + conn.Group;
                        }
                        else
                        {
                            foreach (string group in conn.Groups)
                            {
                                if (string.IsNullOrEmpty(newGroups))
                                {
                                    newGroups = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + group;
                                }
                                else
                                {                                    
                                    newGroups = newGroups + ";" + action.Source.Sync.EntryMismatchDestinationGroup + "\\" + group;
                                }
                            }
                        }
                        conn.Group = newGroups;
                        conn.CreationSource = string.Empty;
                        context.SaveConnection(conn);

                        string message = string.Format(string.Format(BusinessResources.LogMessage_SyncMovedConnectionXToY, context.GetNameExpanded(conn), action.Source.Sync.EntryMismatchDestinationGroup), context.GetNameExpanded(conn));
                        context.AddLog(action.Source, message);
                        connectionLog.AddMessage(message);
                    }
                    
                    subtotal = action.ExpiredConnections.Length;
                    u = 0;
                    foreach (var conn in action.ExpiredConnections)
                    {
                        u++;
                        context.ShowProgress($"{UIResources.lblSynchronizer} - {UIResources.lblExpiring}..." + progressComplement, u, subtotal);
                        conn.CreationSource = string.Empty;
                        conn.Status = "{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}";

                        // An empty configured expiration message falls back to the generic expired
                        // text.
                        if (string.IsNullOrEmpty(action.Source.Sync.EntryMismatchExpirationMessage))
                        {
                            conn.StatusMessage = MsgResources.ThisEntryIsExpired;
                        }
                        else
                        {
                            conn.StatusMessage = action.Source.Sync.EntryMismatchExpirationMessage;
                        }
                        context.SaveConnection(conn);

                        string message = string.Format(BusinessResources.LogMessage_SyncExpiredConnectionX, context.GetNameExpanded(conn));
                        context.AddLog(action.Source, message);
                        connectionLog.AddMessage(message);
                    }


                    subtotal = action.UpdatedConnections.Length;
                    u = 0;
                    foreach (var conn in action.UpdatedConnections)
                    {
                        u++;

                        context.ShowProgress($"{UIResources.lblSynchronizer} - {UIResources.lblUpdating}..." + progressComplement, u, subtotal);
                        context.SaveConnection(conn);
                        string message = string.Format(BusinessResources.LogMessage_SyncUpdatedConnectionX, context.GetNameExpanded(conn));
                        context.AddLog(action.Source, message);
                        connectionLog.AddMessage(message);
                    }

                    // Virtual groups first in order to create parents.
                    var newConnections = action.NewConnections.OrderByDescending(c => c.ConnectionType == ConnectionType.VirtualGroup).ThenBy(c => c.ConnectionType).ToArray();
                    // The mass path saves all new connections in one call and logs them
                    // afterwards; it skips the duplicate-group check and does not set
                    // OfflineAction, both of which the per-item path below does.
                    if (context.IsMassSavingAllowed())
                    {
                        context.ShowWaitProgress($"{UIResources.lblSynchronizer} - {MsgResources.Saving}", WaitProgressMode.Percentage);
                            
                        context.SaveConnections(newConnections);
                        foreach (var conn in newConnections)
                        {
                            string message = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, context.GetNameExpanded(conn));
                            context.AddLog(action.Source, message);
                            connectionLog.AddMessage(message);
                        }
                    }
                    else
                    {
                        subtotal = newConnections.Length;
                        u = 0;

                        foreach (var conn in newConnections)
                        {
                            u++;
                            context.ShowProgress($"{UIResources.lblSynchronizer} - {MsgResources.Saving}" + progressComplement, u, subtotal);

                            // A duplicate virtual group is skipped without being saved or logged,
                            // but it still counts toward the progress total.
                            if (conn.ConnectionType == ConnectionType.VirtualGroup && context.IsGroupDuplicate(conn))
                            {
                                continue;
                            }


                            // Each entry is flagged OfflineAction.New just before its own save.
                            conn.OfflineAction = OfflineAction.New;
                            context.SaveConnection(conn);
                            string message = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, context.GetNameExpanded(conn));
                            context.AddLog(action.Source, message);
                            connectionLog.AddMessage(message);

                        }
                    }
                    // Progress is hidden at the end of each action, before the next action's
                    // phases begin.
                    context.HideProgress();
                }
            }
            catch (System.Exception ex)
            {
                ((ICsvPasswordImporterExecutionContext)context).LogSilentError(ex);
            }
            finally
            {
                // These steps run whether or not an exception was caught: the batch is closed,
                // progress is hidden and PostProcessAction receives the result.
                context.EndBatch();
                context.HideProgress();
                context.PostProcessAction(result);
            }
            // Refresh follows the try statement, so it also runs after a caught exception; in that
            // case the returned log holds only the messages added before the failure.
            context.Refresh();
            return connectionLog;
        }
    }
}
