/*
 * Registers synchronizer descriptors and runs synchronizers, either manually through Synchronize
 * or automatically through Tick and a one-second timer that both lead to SynchronizeAll. Each run
 * goes through DoSynchronize, which resolves a per-engine descriptor with Find and lets it fill a
 * SyncConnectionResult. ProcessResult then applies that result's actions to the data source inside
 * a batch and returns a log of messages. RunningSynchronizerIDs is shared static state that stops
 * the same synchronizer ID from starting twice, lastSynchronizationDates records run start times,
 * and the tick counters pace automatic runs. The static constructor starts the timer and registers
 * the descriptors, so the first access to any member sets all of this up.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace Daldevel.RemoteDesktopManager.Managers
{
	public static partial class SyncTypeManager
	{
		/// <summary>
		/// Set when Tick launches an automatic pass and cleared only by Reset, so Tick starts at
		/// most one pass per Reset.
		/// </summary>
		private static bool synched;
		/// <summary>
		/// Counts Tick calls and wraps to zero once it passes 30.
		/// </summary>
		private static int tickCount;
		/// <summary>
		/// Counts timer Elapsed events, about one per second at the 1000 ms interval, while forced
		/// refresh is enabled; it is compared with the option's minutes times 60.
		/// </summary>
		private static int forceRefreshTickCount;
		/// <summary>
		/// Prototype descriptors registered in Load; Find(engine, ...) turns a matching prototype
		/// into a per-engine instance through NewInstance.
		/// </summary>
		private static readonly List<SyncTypeDescriptor> descriptors = new List<SyncTypeDescriptor>();
		/// <summary>
		/// Keyed by connection ID and held in memory only, so dates are lost when the process ends.
		/// </summary>
		private static readonly Dictionary<Guid, DateTime> lastSynchronizationDates = new Dictionary<Guid, DateTime>();

		/// <summary>
		/// Holds the IDs of synchronizers in progress; TryStartSync and Synchronize add to it, and
		/// FinishSync and the Synchronize continuation remove from it.
		/// </summary>
		public static HashSet<Guid> RunningSynchronizerIDs { get; set; } = new HashSet<Guid>();

		static SyncTypeManager()
		{
			// Because this runs in the static constructor, the first touch of the class starts the
			// timer and fills the descriptor list.
			Load();
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the registered list.
		/// </summary>
		public static SyncTypeDescriptor[] Descriptors => descriptors.ToArray();

		public static bool Disabled { get; set; }

		public static bool Running => RunningSynchronizerIDs.Any();

		public static Timer TimerForceRefresh { get; set; }

		/// <summary>
		/// Accepts only synchronizer connections and returns the first prototype whose type matches
		/// and whose SubType contains the entry's subtype, ignoring case. Nulls become empty
		/// strings, and an empty entry subtype matches any descriptor of that type, since Contains
		/// with an empty string is true.
		/// </summary>
		public static SyncTypeDescriptor Find(Connection connection)
		{
			if (connection == null || connection.ConnectionType != ConnectionType.Synchronizer)
				return null;
			foreach (var item in descriptors)
			{
				if (item.ConnectionType == connection.Sync.SyncType && StringUtils.NullToEmpty(item.SubType).Contains(StringUtils.NullToEmpty(connection.Document.ConnectionSubType), StringComparison.OrdinalIgnoreCase))
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks in the engine's own descriptor cache first. On a miss, it needs an exact
		/// case-insensitive subtype match, creates an instance for this engine and caches it, so
		/// later calls return that same instance. It returns null when no prototype matches.
		/// </summary>
		public static SyncTypeDescriptor Find(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			var descriptor = engine.Descriptor.FindSyncConnectionType(connectionType, connectionSubType);

			if (descriptor != null)
				return descriptor;

			foreach (var item in descriptors)
			{
				if (item.ConnectionType == connectionType && StringUtils.NullToEmpty(item.SubType).Equals(StringUtils.NullToEmpty(connectionSubType), StringComparison.OrdinalIgnoreCase))
				{
					var desc = item.NewInstance(engine);
					engine.Descriptor.AddSyncConnectionType(connectionType, connectionSubType, desc);

					return desc;
				}
			}

			return null;
		}

		/// <summary>
		/// Maps the global DefaultSynchronizerAction option to an open mode; a null connection or
		/// any option value not listed falls back to Edit.
		/// </summary>
		public static OpenConnectionMode GetDefaultAction(Connection connection)
		{
			if (connection == null)
				return OpenConnectionMode.Edit;

			switch (OptionManager.Options.DefaultSynchronizerAction)
			{
				case DefaultEntryAction.Edit:
					return OpenConnectionMode.Edit;

				case DefaultEntryAction.Connect:
					return OpenConnectionMode.Run;
				
				case DefaultEntryAction.RunSynchronizer:
					return OpenConnectionMode.StartSynchronizer;

				case DefaultEntryAction.CreateEntry:
					return OpenConnectionMode.CreateEntry;
			}

			return OpenConnectionMode.Edit;
		}

		/// <summary>
		/// Returns null when no run of this connection has started in the current process.
		/// </summary>
		public static DateTime? GetLastSynchronizationDate(Guid connectionId)
		{
			if (lastSynchronizationDates.TryGetValue(connectionId, out DateTime date))
			{
				return date;
			}
			return null;
		}

		/// <summary>
		/// Builds the ID by concatenation: if the type's ToString gives "Foo" and the subtype is
		/// "Bar", the ID is "SyncFooBar"; a null or empty subtype gives "SyncFoo".
		/// </summary>
		public static string GetTypeID(SyncConnectionType connectionType, string connectionSubType)
		{
			if (string.IsNullOrEmpty(connectionSubType))
			{
				return "Sync" + connectionType.ToString();
			}

			return "Sync" + connectionType.ToString() + connectionSubType;
		}

		public static SyncConnectionLog ProcessResult(ConnectionEngine engine, SyncConnectionResult result)
		{
			// A result is applied only when every task completed, there is at least one action and
			// its data source and repository are still current; otherwise nothing is touched and
			// null is returned.
			if (result.TaskCount != result.CompletedTaskCount || result.Actions.Length == 0 || !RepositoryManager.IsCurrentRepository(result.DataSourceId, result.RepositoryId))
			{
				return null;
			}

			EngineCurrencyManager.AssertNotNull(ref engine, true);

			// Captured once, so BeginBatch and EndBatch are called on the same data source.
			var dataSource = engine.DataSource;

			//add batch for faster saving on a local/shared database
			SyncConnectionLog log = new SyncConnectionLog();
			// Within each action the steps run in a fixed order: item-ID additions, deletions,
			// moves, expirations, updates and then new connections. Each one saves, logs and
			// appends to the returned log. Exceptions are logged silently and not rethrown, so the
			// log can hold only part of the work.
			ThreadManager.Invoke(() =>
			{
				dataSource.BeginBatch(engine);
				try
				{
					int nTotal = result.Actions.Length;
					int nCur = 0;
					foreach (var action in result.Actions)
					{
						nCur++;
						string percent = null;

						// With more than one action the label shows progress, e.g. the second of
						// three gives " [2/3] - "; with one action it stays null and adds nothing
						// to the text.
						if (nTotal > 1)
							percent = $" [{nCur}/{nTotal}] - ";

						//add
						int nbNewItems = action.AddedItemIDConnections.Length;
						int nbNewItems2 = 0;
						foreach (var con in action.AddedItemIDConnections)
						{
							nbNewItems2 += 1;
							UIService.ShowBackgroundWaitProgress(nbNewItems2, nbNewItems, UIResources.lblSynchronizer + " - " + UIResources.lblAdding + "..." + percent);
							engine.SaveConnection(con, null, true, true, false);
							var messageText = string.Format(BusinessResources.LogMessage_SyncAddedItemIDConnectionX, con.GetNameExpanded(engine));
							LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
							log.AddMessage(messageText);
						}

						//delete
						int nbDeltedConnections = action.DeletedConnections.Length;
						int nbDeltedConnections2 = 0;
						foreach (var con in action.DeletedConnections)
						{
							nbDeltedConnections2 += 1;
							UIService.ShowBackgroundWaitProgress(nbDeltedConnections2, nbDeltedConnections, UIResources.lblSynchronizer + " - " + MsgResources.Deleting + percent);

							// A root entry has its sub-connections collected before the entry
							// itself is deleted, and each of them is then deleted as well. A
							// legacy child is not deleted on its own; it is removed from its
							// parent, and the parent is saved again.
							if (con.TempConnectionData.ParentLegacy == null)
							{
								//root entry
								var subCon = dataSource.Engine.FindSubConnections(con);
								ConnectionManager.DeleteConnection(engine, con);

								subCon.ForEach(c => { ConnectionManager.DeleteConnection(engine, c); });
							}
							else
							{
								//sub entry
								var cons = con.TempConnectionData.ParentLegacy;
								cons.RemoveChildLegacy(con);
								engine.SaveConnection(cons, null, true, true, false);
							}
							var messageText = string.Format(BusinessResources.LogMessage_SyncDeletedConnectionX, con.GetNameExpanded(engine));
							LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
							log.AddMessage(messageText);
						}

						//move
						int nbMovedConnections = action.MovedConnections.Length;
						int nbMovedConnections2 = 0;
						foreach (var con in action.MovedConnections)
						{
							nbMovedConnections2 += 1;
							UIService.ShowBackgroundWaitProgress(nbMovedConnections2, nbMovedConnections, UIResources.lblSynchronizer + " - " + MsgResources.Moving + percent);

							// A moved entry is first detached: a sub-connection is unparented, and
							// a legacy child is also removed from its parent, which is then saved.
							if (con.IsSubConnection)
							{
								ActionService.UnParentSubConnections(engine, con.ToSingleArray());
							}
							else if (con.IsChildLegacy)
							{
								var conParent = con.TempConnectionData.ParentLegacy;
								ActionService.UnParentSubConnections(engine, con.ToSingleArray());
								conParent.RemoveChildLegacy(con);
								engine.SaveConnection(conParent, null, true, true, false);
							}

							//give our main destination group to the connection in case of a item id matching
							var groupText = string.Empty;

							// Every group is prefixed with the synchronizer's mismatch destination
							// group; with destination "Archive" and groups "A" and "B" the result
							// is "Archive\A;Archive\B". An item-ID entry uses its single Group. An
							// entry with no groups ends with an empty Group.
							if (con.ConnectionType == ConnectionType.ItemIdConnection)
							{
								groupText = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + con.Group;
							}
							else
							{
								foreach (var group in con.Groups)
								{
									if (string.IsNullOrEmpty(groupText))
									{
										groupText = action.Source.Sync.EntryMismatchDestinationGroup + "\\" + group;
									}
									else
									{
										groupText += ";" + action.Source.Sync.EntryMismatchDestinationGroup + "\\" + group;
									}
								}
							}

							con.Group = groupText;
							con.CreationSource = "";
							engine.SaveConnection(con, null, true, true, false);

							var file = string.Format(string.Format(BusinessResources.LogMessage_SyncMovedConnectionXToY, con.GetNameExpanded(engine), action.Source.Sync.EntryMismatchDestinationGroup), con.GetNameExpanded(engine));
							LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, file));
							log.AddMessage(file);
						}

						//expire
						int nbExpiredConnections = action.ExpiredConnections.Length;
						int nbExpiredConnections2 = 0;
						foreach (var con in action.ExpiredConnections)
						{
							nbExpiredConnections2 += 1;
							UIService.ShowBackgroundWaitProgress(nbExpiredConnections2, nbExpiredConnections, UIResources.lblSynchronizer + " - " + UIResources.lblExpiring + "..." + percent);

							// An expired entry loses its CreationSource, gets a fixed status
							// identifier and takes the synchronizer's custom expiration message,
							// or the default message when none is set.
							con.CreationSource = "";
							con.Status = "{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}";
							if (string.IsNullOrEmpty(action.Source.Sync.EntryMismatchExpirationMessage))
							{
								con.StatusMessage = MsgResources.ThisEntryIsExpired;
							}
							else
							{
								con.StatusMessage = action.Source.Sync.EntryMismatchExpirationMessage;
							}
							engine.SaveConnection(con, null, true, true, false);

							var messageText = string.Format(BusinessResources.LogMessage_SyncExpiredConnectionX, con.GetNameExpanded(engine));
							LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
							log.AddMessage(messageText);
						}

						//update
						int nbUpdatedConnctions = action.UpdatedConnections.Length;
						int nbUpdatedConnections2 = 0;
						foreach (var con in action.UpdatedConnections)
						{
							nbUpdatedConnections2 += 1;
							UIService.ShowBackgroundWaitProgress(nbUpdatedConnections2, nbUpdatedConnctions, UIResources.lblSynchronizer + " - " + UIResources.lblUpdating + "..." + percent);
							engine.SaveConnection(con, null, true, true, false);
							var messageText = string.Format(BusinessResources.LogMessage_SyncUpdatedConnectionX, con.GetNameExpanded(engine));
							LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
							log.AddMessage(messageText);
						}

						//add the new items
						var addedConnections = action.NewConnections.OrderByDescending(c => c.ConnectionType == ConnectionType.ItemIdConnection).ThenBy(c => c.ConnectionType).ToArray();

						if (engine.DataSource.IsHub || engine.DataSource.IsHubPersonal)
						{
							// We don't want to use batch mode and savebatch for hub databases. It's too long and we are having SQL timeout.
							UIService.ShowWaitProgress(UIResources.lblSynchronizer + " - " + MsgResources.Saving, WaitProgressMode.MarqueeProgressBar);
							// The hub path saves all entries in one call, with no duplicate check,
							// and logs every entry as added.
							dataSource.SaveConnections(engine, addedConnections);
							foreach (var con in addedConnections)
							{
								var messageText = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, con.GetNameExpanded(engine));
								LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
								log.AddMessage(messageText);
							}
						}
						else
						{
							// Other data sources save one entry at a time. An item-ID entry that
							// IsDuplicate reports as a duplicate, temporary entries included, is
							// skipped and not logged. Every other entry is marked
							// OfflineAction.Update before it is saved.
							int nbAddedNotIdMatchingConnections = addedConnections.Length;
							int nbAddedNotIdMatchingConnections2 = 0;
							foreach (var con in addedConnections)
							{
								nbAddedNotIdMatchingConnections2 += 1;
								UIService.ShowBackgroundWaitProgress(nbAddedNotIdMatchingConnections2, nbAddedNotIdMatchingConnections, UIResources.lblSynchronizer + " - " + MsgResources.Saving + percent);

								//in batch mode, we tend to fail with duplicate, however we need to do a double save for the ItemId
								if (!(con.ConnectionType == ConnectionType.ItemIdConnection && GroupConnectionTypeManager.IsDuplicate(engine, con, validateTemp: true)))
								{
									con.OfflineAction = OfflineAction.Update;
									engine.SaveConnection(con, null, true, true, false);
									var messageText = string.Format(BusinessResources.LogMessage_SyncAddedConnectionX, con.GetNameExpanded(engine));
									LogManager.LogConnectionInformation(engine, new LogConnectionInformationInfo(action.Source, dataSource.IDString, action.Source.RepositoryID, messageText));
									log.AddMessage(messageText);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					ex.LogSilentError(true);
				}
				finally
				{
					dataSource.EndBatch(engine);
					UIService.HideWaitProgress();

					// The VPN decision uses only the first action's source. CloseWithApp closes
					// without asking, CloseWithAppQuestion asks the user and forces the close when
					// confirmed, and a VPN whose Mode is None is never closed.
					VPNConnection vpn = null;

					if (result.Actions.Length > 0 && result.Actions[0].Source != null)
					{
						vpn = result.Actions[0].Source.VPN;
					}

					var closeVpn = vpn?.CloseMode == VPNCloseMode.CloseWithApp && vpn?.Mode != VPNMode.None;
					var forceClose = false;

					if (vpn?.CloseMode == VPNCloseMode.CloseWithAppQuestion && vpn?.Mode != VPNMode.None)
					{
						closeVpn = UIService.ShowConfirmationMessage(string.Format(MsgResources.ConfirmCloseVPN, result.Actions[0].Source.VPN.VPNName));
						if (closeVpn)
						{
							forceClose = true;
						}
					}

					if (closeVpn)
					{
						VPNManager.CloseVPN(engine, result.Actions[0].Source, forceClose);
					}
				}

				UIService.RefreshView();

			}, false, false, false);
			// Returns the log object that the invoked delegate fills.
			return log;
		}

		/// <summary>
		/// Clears the one-shot flag and the counter, so 31 further Tick calls start another
		/// automatic pass.
		/// </summary>
		public static void Reset()
		{
			synched = false;
			tickCount = 0;
		}

		/// <summary>
		/// Flattens the Sync lists of the engine, its user engine and its global engine without
		/// recording which engine each came from. Any exception is logged at debug level and gives
		/// an empty array, not a partial one.
		/// </summary>
		public static Connection[] GetSynchronizersList(ConnectionEngine engine)
		{
			try
			{
				List<Connection> synchronizers = new List<Connection>();
				synchronizers.AddRange(engine.Sync);
				synchronizers.AddRange(engine.UserEngine.Sync);
				synchronizers.AddRange(engine.GlobalEngine.Sync);
				return synchronizers.ToArray();
			}
			catch (Exception ex)
			{
				LogManager.LogDebug(ex);
			}

			return Array.Empty<Connection>();
		}

		public static void SynchronizeAll(ConnectionEngine engine)
		{
			if (Disabled)
			{
				return;
			}
			
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			// && binds tighter than ||, so the pass is skipped when non-administrators lack sync
			// rights, when the data source is offline, or when security is supported and the user
			// is not logged in.
			if (!engine.IsAdminOrVaultOwner && !engine.DataSourceSettings.EnableSynchronizationByNonAdministrators || engine.DataSource.IsOffline || !engine.DataSource.IsLogged && engine.DataSource.IsSecuritySupported)
			{
				return;
			}

			var syncs = Synchronizers(engine);
			syncs.CloneConnections();

			// Synchronizers run one after another on a background task. Disabled is checked again
			// for each item, and when it is set the return ends the whole pass.
			Task.Factory.StartNew(() =>
			{
				var securityRoleCheckDone = false;
				foreach (var (currentEngine, connection) in syncs)
				{
					var result = new SyncConnectionResult(1, currentEngine.DataSource.IDString, currentEngine.DataSource.RepositoryID);
					var started = false;
					try
					{
						if (Disabled)
						{
							return;
						}
						// On the first role denial in a pass, the temporary-access cache is
						// refreshed once. Each denied synchronizer then needs valid temporary Sync
						// access or is skipped.
						if (!currentEngine.Role.CanExecute(connection))
						{
							if (!securityRoleCheckDone)
							{
								TemporaryAccessManager.RefreshCache(currentEngine);
								securityRoleCheckDone = true;
							}

							var accessResult = TemporaryAccessManager.ValidateTemporaryAccess(currentEngine, connection, SecurityRoleRight.Sync);
							if (accessResult != TemporaryAccessResult.SUCCESS)
							{
								continue;
							}
						}

						// The VPN is opened only for connections with AutomaticSync;
						// DoSynchronize, called here without force, also returns early for the
						// others.
						if (connection.Sync.AutomaticSync && connection.VPN.Mode != VPNMode.None)
						{
							ThreadManager.Invoke(() => { VPNManager.OpenVPN(currentEngine, connection, null); }, false, false, false);
						}

						// TryStartSync reserves the ID. started is set only after it succeeds, so
						// the finally block releases only IDs that this loop reserved.
						if (!TryStartSync(engine, connection))
						{
							continue;
						}
						started = true;

						DoSynchronize(currentEngine, result, connection, false);
						ProcessResult(currentEngine, result);
					}
					finally
					{
						if (started)
						{
							// This runs even when DoSynchronize or ProcessResult throws, freeing
							// the ID. With no catch, the exception still ends the rest of the
							// pass.
							FinishSync(engine, connection, result);
						}
					}
				}
			});
		}

		/// <summary>
		/// Walks a chain: the shared engine, that engine's UserEngine and then that user engine's
		/// GlobalEngine. Each synchronizer is paired with the engine it came from. An exception
		/// discards entries already added and returns an empty collection.
		/// </summary>
		public static ConnectionCollection Synchronizers(ConnectionEngine engine)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			try
			{
				var synchronizers = new ConnectionCollection();

				engine = engine.SharedEngine;
				synchronizers.AddRange(engine, engine.Sync);

				engine = engine.UserEngine;
				synchronizers.AddRange(engine, engine.Sync);

				engine = engine.GlobalEngine;
				synchronizers.AddRange(engine, engine.Sync);

				return synchronizers;
			}
			catch (Exception ex)
			{
				LogManager.LogDebug(ex);
			}

			return new ConnectionCollection();
		}

		public static void Tick(ConnectionEngine engine)
		{
			tickCount++;

			// The 31st call exceeds 30, resets the counter and starts a pass only if none has
			// started since the last Reset.
			if (tickCount > 30)
			{
				tickCount = 0;

				if (!synched)
				{
					synched = true;
					SynchronizeAll(engine);
				}
			}
		}

		/// <summary>
		/// force is true for manual runs and false for automatic ones. When execution is disabled,
		/// only a manual run shows an error. An automatic run also needs AutomaticSync and applies
		/// automatic overrides and background credential resolution before the descriptor is looked
		/// up.
		/// </summary>
		private static void DoSynchronize(ConnectionEngine engine, SyncConnectionResult result, Connection connection, bool force)
		{
			if (connection == null)
			{
				return;
			}
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			if (!OptionManager.Options.SynchronizerEnableExecution)
			{
				if (force)
				{
					UIService.ShowErrorMessage(MsgResources.SynchronizerExecutionIsDisabledYouCanEnableItInTheBackgroundServicesSettings);
				}

				return;
			}

			if (!force)
			{
				if (!connection.Sync.AutomaticSync)
				{
					return;
				}

				ConnectionOverrideManager.ApplyOverride(engine, connection, OverrideMode.Automatic, true);
				CredentialTypeManager.PrepareCredentials(engine, connection, new CredentialResolveParameters(connection) { CredentialResolveMode = CredentialResolveMode.Background });
			}

			var syncTypeDescriptor = Find(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);
			if (syncTypeDescriptor == null)
				return;

			string text = UIResources.lblSynchronizerExecuted;
			if (!force)
			{
				text += " (" + UIResources.lblAutomatic + ")";
			}

			// The opened log entry carries result.ID, and FinishSync later closes the entry with
			// that same ID.
			LogManager.LogConnectionOpened(engine, new LogConnectionOpenedInfo(connection, result.DataSourceId, result.RepositoryId, text, connection.HostUserName, result.ID) { SupportClose = true });

			try
			{
				// FailOnTemplateGroup is static and is set only for descriptors without
				// template-group support. The finally block sets it back to false even if Sync
				// throws.
				if (!syncTypeDescriptor.SupportTemplateGroup)
				{
					TemplateManager.FailOnTemplateGroup = true;
				}

				// The date is recorded before Sync runs, so a failed run still updates it.
				SetLastSychronizationDate(connection);

				syncTypeDescriptor.Sync(result, connection);
			}
			finally
			{
				if (!syncTypeDescriptor.SupportTemplateGroup)
				{
					TemplateManager.FailOnTemplateGroup = false;
				}
			}
		}

		/// <summary>
		/// Frees the synchronizer ID and logs the close of the session opened in DoSynchronize.
		/// </summary>
		private static void FinishSync(ConnectionEngine engine, Connection connection, SyncConnectionResult result)
		{
			RunningSynchronizerIDs.Remove(connection.ID);

			LogManager.LogConnectionClosed(engine, new LogConnectionClosedInfo(engine, result.ID.ToString(), connection, string.Empty, false));
		}

		/// <summary>
		/// Stores local time, inserting a new entry or overwriting an existing one.
		/// </summary>
		private static void SetLastSychronizationDate(Connection connection)
		{
			if (!lastSynchronizationDates.ContainsKey(connection.ID))
			{
				lastSynchronizationDates.Add(connection.ID, DateTime.Now);
			}
			else
			{
				lastSynchronizationDates[connection.ID] = DateTime.Now;
			}
		}

		private static bool TryStartSync(ConnectionEngine engine, Connection connection)
		{
			// HashSet.Add returns false when the ID is already reserved, which blocks a second
			// concurrent run in this process.
			if (!RunningSynchronizerIDs.Add(connection.ID))
			{
				return false;
			}

			// Without a connection state manager, or when offline, the local reservation is the
			// only check.
			if (!engine.IsConnectionStateManagerSupported || engine.IsOffline)
			{
				return true;
			}

			// When the data source reports a Running state for this ID, the reservation is taken
			// back and the start is refused.
			var stateInfo = engine.DataSource.State.GetAllConnectionStates(engine);
			if (!stateInfo.Any(s => s.ConnectionID == connection.ID && s.State == ConnectionStateType.Running))
			{
				return true;
			}

			RunningSynchronizerIDs.Remove(connection.ID);
			return false;
		}

		private static void Load()
		{
			// System.Timers.Timer raises Elapsed on a thread-pool thread about once per second
			// from this point on.
			TimerForceRefresh = new Timer();
			TimerForceRefresh.Interval = 1000;
			TimerForceRefresh.Elapsed += TimerForceRefresh_Tick;
			TimerForceRefresh.Start();

			// These three prototypes are the only descriptors that the loops in Find search.
			descriptors.Add(new ActiveDirectorySyncDescriptor());
			descriptors.Add(new BitwardenSyncDescriptor());
			descriptors.Add(new EC2SyncDescriptor());
		}

		/// <summary>
		/// While the option is off, the counter is held at zero. Otherwise it counts seconds; with
		/// a refresh setting of 5 a pass starts on the 300th tick. A setting of 0 or less meets the
		/// threshold on every tick.
		/// </summary>
		private static void TimerForceRefresh_Tick(object sender, EventArgs e)
		{
			if (!OptionManager.Options.SynchronizerForceAutomaticRefresh)
			{
				forceRefreshTickCount = 0;
				return;
			}

			forceRefreshTickCount++;

			if (forceRefreshTickCount >= (OptionManager.Options.SynchronizerAutomaticRefreshTimer * 60))
			{
				forceRefreshTickCount = 0;
				SynchronizeAll(EngineCurrencyManager.DataSourceEngine);
			}
		}

		/// <summary>
		/// A null log shows nothing, and silent mode never shows a message. An empty message shows
		/// "no new credentials" for OKTA and "no new computer" for other types; a non-empty message
		/// is shown as the result.
		/// </summary>
		public static void ShowSyncResult(SyncConnectionLog syncConnectionLog, bool isSilent, SyncConnectionType syncConnectionType)
		{
			if (syncConnectionLog == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(syncConnectionLog.Message))
			{
				if (!isSilent)
				{
					if (syncConnectionType == SyncConnectionType.OKTA)
					{
						UIService.ShowMessage(MsgResources.NoNewCredentialsFound);
						return;
					}

					UIService.ShowMessage(MsgResources.NoNewComputerFound);
				}
			}
			else if (!isSilent)
			{
				UIService.ShowSyncResult(syncConnectionLog.Message);
			}
		}


		public static void Synchronize(ConnectionEngine engine, Connection connection)
		{
			// Manual runs read the non-admin setting from ConnectionManager.DataSourceSettings and
			// report a denial to the user, where an automatic pass just skips.
			if (!engine.IsAdminOrVaultOwner && !ConnectionManager.DataSourceSettings.EnableSynchronizationByNonAdministrators)
			{
				UIService.ShowErrorMessage(MsgResources.SynchronizationCanOnlyBeStartedByAnAdministrator, false, false);
				return;
			}
			if (!engine.Role.CanExecute(connection))
			{
				// The temporary-access check may prompt the user here. NO_MATCH shows an error,
				// and CANCEL returns quietly.
				var result = TemporaryAccessManager.ValidateTemporaryAccess(engine, connection, SecurityRoleRight.Sync, true, true);
				switch (result)
				{
					case TemporaryAccessResult.SUCCESS:
						break;
					case TemporaryAccessResult.NO_MATCH:
						UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
						return;
					case TemporaryAccessResult.CANCEL:
						return;
				}
			}

			//tryk to avoid launching multiple synchronizers on the same entry - the user can still trick us by launching the Synchronizer outside of a PSM or from a shared vault
            if (RunningSynchronizerIDs.Contains(connection.ID))
			{
				return;
			}

			// The ID is added only when the task body runs; the continuation always removes it,
			// because ContinueWith runs whether or not the task faulted.
			var result2 = new SyncConnectionResult(1, engine.DataSource.IDString, engine.DataSource.RepositoryID);

			var task = new Task(() =>
			{
				RunningSynchronizerIDs.Add(connection.ID);

				UIService.ShowWaitProgress(MsgResources.Synchronizing);
				using (DebugStopwatchManager.Create("SyncTypeManager::DoSynchronize::" + connection.Name))
				{
					DoSynchronize(engine, result2, connection, true);
				}
			});

			// After the manual run, the result is processed and the progress display is hidden.
			// The app may then exit when close-on-disconnect is set and no embedded connections
			// remain, and the ID is released before any message is shown.
			task.ContinueWith(_ =>
			{
				var log = ProcessResult(engine, result2);
				UIService.HideWaitProgress();

				if (AutoOpenManager.CloseOnDisconnnect && EmbeddedViewService.ConnectionCount == 0)
				{
					UIService.ExitApplication();
				}

				RunningSynchronizerIDs.Remove(connection.ID);

				// Null means ProcessResult rejected the result because tasks were incomplete,
				// there were no actions or the repository changed, so no message is shown.
				if (log == null)
				{
					return;
				}

				if (string.IsNullOrEmpty(log.Message))
				{
					if (!connection.Sync.IsSilent)
					{
						UIService.ShowMessage(MsgResources.NoNewComputerFound);
					}
				}
				else
				{
					if (connection.Sync.IsSilent)
					{
						return;
					}

					UIService.ShowSyncResult(log.Message);
				}
			});

			task.Start();
		}
	}
}
