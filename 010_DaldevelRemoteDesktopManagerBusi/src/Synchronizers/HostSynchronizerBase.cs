using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    /// <summary>
    /// Base of the synchronizers that make an entry per machine of their source (Active Directory, EC2): the entry's
    /// name, host and folder are synchronized, and it is matched by the machine's ID in the source.
    /// </summary>
    public abstract class HostSynchronizerBase(ISynchronizerExecutionContext context, SyncConnectionType syncConnectionType) : SynchronizerBase(context, syncConnectionType)
    {
        public override SyncField[] FieldsToSynchronize => new[]
        {
            new SyncField(this.SyncConnectionType, SyncFieldName.SessionName, SyncMatchingField.None, true, false, false),
            new SyncField(this.SyncConnectionType, SyncFieldName.Host, SyncMatchingField.None, true, false, false),
            new SyncField(this.SyncConnectionType, SyncFieldName.Group, SyncMatchingField.None, false, false, false),
        };

        public override bool SupportIDMatching => true;

        /// <summary>
        /// The entry of one machine, from the synchronizer entry's template; it goes in the destination folder, under the
        /// machine's own folders when the Group field is on.
        /// </summary>
        protected Connection CreateHostConnection(Connection syncConnection, SyncField[] fields, ConnectionType defaultType, string name, string itemId, IEnumerable<string> groups, string host)
        {
            var connection = CreateTemplate(syncConnection, true, defaultType);
            if (connection == null)
            {
                return null;
            }

            var group = syncConnection.Sync.DestinationGroup ?? string.Empty;
            if (GetCreateGroups(syncConnection, fields))
            {
                foreach (var subGroup in groups)
                {
                    group = string.IsNullOrEmpty(group) ? subGroup : group + "\\" + subGroup;
                }
            }

            SetBasicSettings(syncConnection, connection, name, itemId, group);
            SetHost(syncConnection, connection, fields, host, true);
            return connection;
        }

        public override bool UpdateFields(Connection syncConnection, Connection matchingConnection, Connection createdConnection, SyncField[] fieldsToSynchronize)
        {
            var changed = base.UpdateFields(syncConnection, matchingConnection, createdConnection, fieldsToSynchronize);

            if (NeedsUpdate(matchingConnection, SyncFieldName.SessionName, fieldsToSynchronize, createdConnection.Name))
            {
                SetSessionName(matchingConnection, fieldsToSynchronize, createdConnection.Name);
                changed = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.Host, fieldsToSynchronize, createdConnection.Host))
            {
                SetHost(syncConnection, matchingConnection, fieldsToSynchronize, createdConnection.Host, false);
                changed = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.Group, fieldsToSynchronize, createdConnection.Group))
            {
                matchingConnection.Group = createdConnection.Group;
                changed = true;
            }

            return changed;
        }
    }
}
