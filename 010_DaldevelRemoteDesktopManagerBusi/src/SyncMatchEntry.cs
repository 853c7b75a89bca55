namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An existing entry that matches one a synchronizer made: the user chooses whether the synchronizer takes it over.
    /// </summary>
    public class SyncMatchEntry
    {
        public SyncMatchEntry(Connection existingConnection, Connection createdConnection)
        {
            this.ExistingConnection = existingConnection;
            this.CreatedConnection = createdConnection;
        }

        public Connection ExistingConnection { get; }

        public Connection CreatedConnection { get; }
    }
}
