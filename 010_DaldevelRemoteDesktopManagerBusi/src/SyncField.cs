namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A field that an import or a synchronization fills, when enabled.
    /// </summary>
    public class SyncField
    {
        public SyncField()
        {
        }

        /// <summary>
        /// A field of a synchronizer type; matching says whether entries are matched on it, the last two whether the
        /// user may turn it off and whether it is only read.
        /// </summary>
        public SyncField(SyncConnectionType syncType, SyncFieldName field, SyncMatchingField matching, bool enabled = true, bool canDisable = true, bool readOnly = false)
        {
            this.SyncType = syncType;
            this.Field = field;
            this.Matching = matching;
            this.Enabled = enabled;
            this.CanDisable = canDisable;
            this.ReadOnly = readOnly;
        }

        public bool Enabled { get; set; }

        public SyncFieldName Field { get; set; }

        public SyncConnectionType SyncType { get; set; }

        public SyncMatchingField Matching { get; set; }

        public bool CanDisable { get; set; }

        public bool ReadOnly { get; set; }
    }
}
