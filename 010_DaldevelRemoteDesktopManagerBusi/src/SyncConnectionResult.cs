namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The result of a synchronization run over a data source: its actions, one per synchronizer entry, and how many of
    /// the tasks it was started with are done.
    /// </summary>
    public class SyncConnectionResult
    {
        private readonly List<SyncConnectionAction> actions = new List<SyncConnectionAction>();

        public SyncConnectionResult(int taskCount, string dataSourceId, string repositoryId)
        {
            this.TaskCount = taskCount;
            this.DataSourceId = dataSourceId;
            this.RepositoryId = repositoryId;
        }

        public Guid ID { get; } = Guid.NewGuid();

        public int TaskCount { get; }

        public int CompletedTaskCount { get; set; }

        public string DataSourceId { get; }

        public string RepositoryId { get; }

        public SyncConnectionAction[] Actions => this.actions.ToArray();

        public void AddAction(SyncConnectionAction action)
        {
            this.actions.Add(action);
        }
    }
}
