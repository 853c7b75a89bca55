using System.Linq;
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An action run on each of the entries the user selected, in the engine of their data source.
    /// </summary>
    public abstract class BaseBatchAction
    {
        public virtual BatchActionCategory Category => BatchActionCategory.General;

        public ConnectionEngine Engine { get; set; } = RemoteDesktopManager.Managers.EngineCurrencyManager.CurrentEngine;

        public Image LargeImage { get; set; }

        public abstract string Name { get; }

        public Image SmallImage { get; set; }

        public abstract bool CanExecute(Connection connection, BatchActionParameter batchActionParameter);

        public abstract BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter);

        /// <summary>
        /// Keeps the changed entry among the engine's entries and saves them to the data source (the local one writes
        /// its file).
        /// </summary>
        protected void SaveConnection(Connection connection)
        {
            if (!this.Engine.Connections.Contains(connection))
            {
                this.Engine.Connections.Add(connection);
            }

            (this.Engine.DataSource as XmlConnectionDataSource)?.SaveConnections(this.Engine, this.Engine.Connections.ToArray());
        }
    }
}
