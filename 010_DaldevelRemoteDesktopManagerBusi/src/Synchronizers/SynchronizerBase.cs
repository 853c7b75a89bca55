/*
 * Sync checks the settings, asks the subclass for entries built from the source, and passes them
 * to CompareConnections. CompareConnections pairs each built entry with an entry this synchronizer
 * entry made before. Paired entries are updated through UpdateFields; unpaired ones become
 * takeover candidates from other sources or new entries. Existing entries left without a pair go
 * to the delete, move or expire list. Subclasses use the protected helpers to build their entries,
 * and each helper reads the Context and SyncConnectionType given to the constructor.
 */
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    /// <summary>
    /// Base of the synchronizers: a synchronizer makes entries from its source (CreateConnections), and Sync matches
    /// them with the entries that the synchronizer entry made before to find those to add, update, take over, and
    /// delete, move or expire; SynchronizerResultsProcessor then applies them.
    /// </summary>
    public abstract class SynchronizerBase
    {
        protected SynchronizerBase(ISynchronizerExecutionContext context, SyncConnectionType syncConnectionType)
        {
            this.Context = context;
            this.SyncConnectionType = syncConnectionType;
        }

        public ISynchronizerExecutionContext Context { get; }

        public SyncConnectionType SyncConnectionType { get; }

        public abstract SyncField[] FieldsToSynchronize { get; }

        /// <summary>
        /// Existing entries that the source's items match are found by their item ID (else by AlreadyExistsInternal).
        /// </summary>
        public virtual bool SupportIDMatching => false;

        /// <summary>
        /// This is the prefix LogDebug puts before each message; by default it is the runtime class
        /// name, such as EC2Synchronizer.
        /// </summary>
        protected virtual string DebugHeader => this.GetType().Name;

        public abstract (Connection[] createdConnections, bool hasError) CreateConnections(Connection syncConnection);

        public abstract bool ValidatePreSyncParameters(Connection connection);

        /// <summary>
        /// Runs the synchronizer entry: makes the entries from the source and adds to the result what to do with them.
        /// </summary>
        public void Sync(SyncConnectionResult result, Connection syncConnection)
        {
            // The finally block increments CompletedTaskCount on every path: failed validation, a
            // source error, success, or an exception.
            try
            {
                if (!this.ValidatePreSyncParameters(syncConnection))
                {
                    return;
                }

                var (createdConnections, hasError) = this.CreateConnections(syncConnection);
                // When the source failed, no action is added, so entries made earlier are not
                // deleted or moved because of an empty result.
                if (!hasError)
                {
                    result.AddAction(this.CompareConnections(syncConnection, createdConnections));
                }
            }
            finally
            {
                result.CompletedTaskCount++;
            }
        }

        public SyncConnectionAction CompareConnections(Connection syncConnection, Connection[] createdConnections)
        {
            var action = new SyncConnectionAction(syncConnection);
            // The enabled fields are the type's defaults, overridden by the switches saved in the
            // synchronizer entry.
            var fields = this.GetFieldsToSynchronize(syncConnection.Sync.Fields);
            // These are only the entries whose CreationSource is this synchronizer entry's ID.
            var existing = this.Context.GetConnectionsFromCreationSource(syncConnection.IDString).ToList();
            // Each existing entry can pair with at most one built entry; the first built entry, in
            // list order, wins it.
            var matched = new HashSet<Connection>();
            var newConnections = new List<Connection>();
            var updated = new List<Connection>();
            var matchEntries = new List<SyncMatchEntry>();

            foreach (var created in createdConnections)
            {
                var match = existing.FirstOrDefault(e => !matched.Contains(e) && this.Matches(e, created));
                if (match != null)
                {
                    matched.Add(match);
                    // Folder entries are paired so they are not treated as mismatched, but their
                    // fields are never updated.
                    if (created.ConnectionType != ConnectionType.Group && this.UpdateFields(syncConnection, match, created, fields))
                    {
                        updated.Add(match);
                    }

                    continue;
                }

                // For ID-matching synchronizers, an unpaired host entry looks for an entry of the
                // same type from any other creation source, including none, that AlreadyExists
                // reports as the same one.
                var other = this.SupportIDMatching && created.ConnectionType != ConnectionType.Group
                    ? this.Context.GetAllConnections().FirstOrDefault(c => c.CreationSource != syncConnection.IDString && c.ConnectionType == created.ConnectionType && this.AlreadyExists(created, c))
                    : null;
                if (other != null)
                {
                    // This is a takeover candidate; it is not applied until the selection below.
                    matchEntries.Add(new SyncMatchEntry(other, created));
                }
                else
                {
                    newConnections.Add(created);
                }
            }

            var selected = matchEntries;
            // A silent sync accepts every candidate. Otherwise the dialog is shown only when there
            // are candidates, and a cancelled dialog selects none.
            if (matchEntries.Count > 0 && !syncConnection.Sync.IsSilent && !this.Context.ShowMatchingDialog(matchEntries, out selected))
            {
                selected = [];
            }

            foreach (var entry in matchEntries)
            {
                if (selected.Contains(entry))
                {
                    // The accepted entry takes the item ID and creation source, so the next run
                    // finds it in its own list and pairs it by ID.
                    entry.ExistingConnection.SynchronizedItemID = entry.CreatedConnection.SynchronizedItemID;
                    entry.ExistingConnection.CreationSource = syncConnection.IDString;
                }
                else
                {
                    // A rejected candidate is added as a new entry, in addition to the existing
                    // one.
                    newConnections.Add(entry.CreatedConnection);
                }
            }

            // For example, an existing folder "Prod" stays while a built entry has the folder
            // "Prod" or "Prod\eu-west-1a", but "Production" does not keep it.
            var mismatched = new List<Connection>();
            // A folder entry stays while any made entry is in it.
            foreach (var connection in existing.Where(e => !matched.Contains(e) && !(e.ConnectionType == ConnectionType.Group
                && createdConnections.SelectMany(c => c.Groups).Any(g => g.Equals(e.Group, StringComparison.OrdinalIgnoreCase) || g.StartsWith(e.Group + "\\", StringComparison.OrdinalIgnoreCase)))))
            {
                mismatched.Add(connection);
                // The hook can append related entries to the same list, so the lists below are
                // deduplicated.
                this.ExecuteAfterMismatchAction(syncConnection, (connection, null), mismatched);
            }

            // FoundConnections holds every built entry, including those that were paired.
            action.FoundConnections = createdConnections;
            action.NewConnections = newConnections.ToArray();
            action.UpdatedConnections = updated.ToArray();
            action.AddedItemIDConnections = selected.Select(e => e.ExistingConnection).ToArray();
            // For any other mismatch action, the mismatched entries are put in none of the lists
            // and stay as they are.
            switch (syncConnection.Sync.EntryMismatchAction)
            {
                case SyncEntryMismatchAction.Delete:
                    action.DeletedConnections = mismatched.Distinct().ToArray();
                    break;
                case SyncEntryMismatchAction.Move:
                    action.MovedConnections = mismatched.Distinct().ToArray();
                    break;
                case SyncEntryMismatchAction.Expire:
                    action.ExpiredConnections = mismatched.Distinct().ToArray();
                    break;
            }

            return action;
        }

        private bool Matches(Connection existing, Connection created)
        {
            // Folder entries pair only with folder entries, by a case-insensitive folder path.
            if (existing.ConnectionType == ConnectionType.Group || created.ConnectionType == ConnectionType.Group)
            {
                return existing.ConnectionType == created.ConnectionType && string.Equals(existing.Group, created.Group, StringComparison.OrdinalIgnoreCase);
            }

            // With ID matching, an existing entry that has an item ID is compared only by that ID,
            // ordinally. An entry without an ID falls back to AlreadyExists.
            if (this.SupportIDMatching && !string.IsNullOrEmpty(existing.SynchronizedItemID))
            {
                return existing.SynchronizedItemID == created.SynchronizedItemID;
            }

            return this.AlreadyExists(created, existing);
        }

        public bool AlreadyExists(Connection connectionToCheck, Connection checkAgainstConnection)
        {
            return this.AlreadyExistsInternal(connectionToCheck, checkAgainstConnection);
        }

        /// <summary>
        /// The entry made from the source is the existing one: by default, same name in the same folder.
        /// </summary>
        public virtual bool AlreadyExistsInternal(Connection connectionToCheck, Connection checkAgainstConnection)
        {
            // Both comparisons ignore case, so "SRV1" in "Prod" matches "srv1" in "prod".
            return string.Equals(connectionToCheck.Name, checkAgainstConnection.Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(connectionToCheck.GroupMain, checkAgainstConnection.GroupMain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Called for each entry that the source no longer has, with the list it goes into: adds what goes with it.
        /// </summary>
        public virtual void ExecuteAfterMismatchAction(Connection syncConnection, (Connection, Connection?) connectionFromCreationSource, List<Connection> result)
        {
        }

        /// <summary>
        /// Brings the existing entry's synchronized fields to the values of the one made from the source; true when
        /// any changed. The base has no fields of its own.
        /// </summary>
        public virtual bool UpdateFields(Connection syncConnection, Connection matchingConnection, Connection createdConnection, SyncField[] fieldsToSynchronize)
        {
            return false;
        }

        /// <summary>
        /// The folder entries that the entries' folders need and that neither the data source nor the list has yet.
        /// </summary>
        public virtual List<Connection> CreatePhysicalGroupConnections(Connection syncConnection, List<Connection> connections)
        {
            // For "Prod\eu-west-1a", the path "Prod" is checked first, then "Prod\eu-west-1a". A
            // folder entry is made for each level that is not in the data source, not a folder
            // entry in the list, and not added already.
            var result = new List<Connection>();
            foreach (var group in connections.SelectMany(c => c.Groups).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                var groupPath = string.Empty;
                foreach (var subGroup in this.Context.SplitGroupPath(group))
                {
                    groupPath = string.IsNullOrEmpty(groupPath) ? subGroup : groupPath + "\\" + subGroup;
                    if (this.Context.FindConnectionGroup(groupPath) != null
                        || connections.Any(c => c.ConnectionType == ConnectionType.Group && c.Group == groupPath)
                        || result.Any(c => c.Group == groupPath))
                    {
                        continue;
                    }

                    var groupConnection = this.Context.CreateGroupConnection(groupPath);
                    if (groupConnection != null)
                    {
                        // The creation source puts the folder entry among this synchronizer
                        // entry's existing entries next time, where it pairs by folder path.
                        groupConnection.CreationSource = syncConnection.IDString;
                        result.Add(groupConnection);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The synchronizer type's fields, enabled as the synchronizer entry's settings say.
        /// </summary>
        public SyncField[] GetFieldsToSynchronize(SyncField[] syncFields)
        {
            // Saved fields whose Field this type does not define are ignored, and a null array
            // leaves every default. Only Enabled comes from the saved field.
            return this.FieldsToSynchronize.Select(f =>
            {
                var saved = syncFields?.FirstOrDefault(s => s != null && s.Field == f.Field);
                return saved == null ? f : new SyncField(f.SyncType, f.Field, f.Matching, saved.Enabled, f.CanDisable, f.ReadOnly);
            }).ToArray();
        }

        protected void LogDebug(string method, string message)
        {
            this.Context?.LogDebug($"{this.DebugHeader}::{method} - {message}");
        }

        /// <summary>
        /// The entry that the made entries start from: the synchronizer entry's template, else a new entry of the type.
        /// </summary>
        protected Connection? CreateTemplate(Connection syncConnection, bool allowEmpty, ConnectionType defaultType)
        {
            // With a template ID, the template is copied, allowEmpty and the default type being
            // passed along. Otherwise a blank entry of the default type is made.
            if (!string.IsNullOrEmpty(syncConnection.Sync.TemplateID))
            {
                return this.Context.CreateFromTemplate(syncConnection.Sync.TemplateID, allowEmpty, defaultType);
            }

            return this.Context.CreateConnectionInstance(defaultType);
        }

        protected void SetBasicSettings(Connection syncConnection, Connection connection, string name, string itemId, string group)
        {
            connection.Name = name;
            connection.SynchronizedItemID = itemId;
            connection.Group = group;
            // CompareConnections finds this entry on the next run through this creation source.
            connection.CreationSource = syncConnection.IDString;
        }

        /// <summary>
        /// The made entries go in folders after the source's own (the Group field).
        /// </summary>
        protected static bool GetCreateGroups(Connection syncConnection, SyncField[] fieldsToSynchronize)
        {
            return fieldsToSynchronize.Any(f => f.Field == SyncFieldName.Group && f.Enabled);
        }

        /// <summary>
        /// The field is synchronized and the existing entry's value differs from the source's.
        /// </summary>
        protected bool NeedsUpdate(Connection matchingConnection, SyncFieldName fieldName, SyncField[] fieldsToSynchronize, object? value)
        {
            // A disabled field never needs an update, whatever the values are.
            if (!fieldsToSynchronize.Any(f => f.Field == fieldName && f.Enabled))
            {
                return false;
            }

            // OTP values are compared by key, ordinally, against the key configured on the
            // existing entry.
            if (value is OTPInfo otpInfo)
            {
                return !string.Equals(this.Context.GetConfiguredOTPInfo(matchingConnection)?.Key, otpInfo.Key, StringComparison.Ordinal);
            }

            // Null and empty count as equal, but case counts: "Srv" against "srv" needs an update.
            return !string.Equals(GetFieldValue(matchingConnection, fieldName).NullToEmpty(), (value as string).NullToEmpty(), StringComparison.Ordinal);
        }

        /// <summary>
        /// Fields with no mapping read as null, so they need an update only when the source's value
        /// is non-empty.
        /// </summary>
        private static string GetFieldValue(Connection connection, SyncFieldName fieldName) => fieldName switch
        {
            SyncFieldName.Name or SyncFieldName.SessionName or SyncFieldName.BitwardenSessionName => connection.Name,
            SyncFieldName.Host or SyncFieldName.BitwardenHostIP => connection.Host,
            SyncFieldName.UserName or SyncFieldName.BitwardenUsername => connection.HostUserName,
            SyncFieldName.Password or SyncFieldName.BitwardenPassword => connection.HostPassword,
            SyncFieldName.Notes or SyncFieldName.BitwardenDescription => connection.Description,
            SyncFieldName.Url => connection.HostUrl,
            SyncFieldName.Group => connection.Group,
            SyncFieldName.AlternateHosts => connection.AlternateHosts,
            _ => null,
        };

        /// <summary>
        /// The setters ignore the field array; callers decide beforehand whether a field is
        /// written.
        /// </summary>
        protected static void SetSessionName(Connection connection, SyncField[] fieldsToSynchronize, string name)
        {
            connection.Name = name;
        }

        protected static void SetHost(Connection syncConnection, Connection connection, SyncField[] fieldsToSynchronize, string host, bool isNew)
        {
            connection.Host = host;
        }

        protected static void SetVMRCHost(Connection connection, SyncField[] fieldsToSynchronize, string host)
        {
            connection.VMRC.Host = host;
        }

        protected static void SetAlternateHosts(Connection connection, SyncField[] fieldsToSynchronize, IEnumerable<string> hosts)
        {
            // For example, the hosts "a" and "b" become "a;b".
            connection.AlternateHosts = string.Join(";", hosts);
        }

        protected static void SetUsername(Connection connection, SyncField[] fieldsToSynchronize, string userName)
        {
            connection.HostUserName = userName;
        }

        protected static void SetPassword(Connection connection, SyncField[] fieldsToSynchronize, string password)
        {
            connection.HostPassword = password;
        }

        protected static void SetDescription(Connection connection, SyncField[] fieldsToSynchronize, string description)
        {
            connection.Description = description;
        }

        protected static void SetUrl(Connection connection, SyncField[] fieldsToSynchronize, string url)
        {
            connection.HostUrl = url;
        }

        protected static void SetOTPInformation(Connection connection, SyncField[] fieldsToSynchronize, OTPInfo? otpInfo)
        {
            connection.OTP.Key = otpInfo?.Key;
        }
    }
}
