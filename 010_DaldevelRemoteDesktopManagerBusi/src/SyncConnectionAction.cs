namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What one synchronizer entry's run found: the entries to add, update, delete, move and expire, and the existing
    /// entries that it took over by their item ID.
    /// </summary>
    public class SyncConnectionAction
    {
        public SyncConnectionAction(Connection source)
        {
            this.Source = source;
        }

        public Connection Source { get; }

        public Connection[] FoundConnections { get; set; } = [];

        public Connection[] NewConnections { get; set; } = [];

        public Connection[] UpdatedConnections { get; set; } = [];

        public Connection[] DeletedConnections { get; set; } = [];

        public Connection[] MovedConnections { get; set; } = [];

        public Connection[] ExpiredConnections { get; set; } = [];

        public Connection[] AddedItemIDConnections { get; set; } = [];
    }
}
