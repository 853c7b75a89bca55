using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An action run on each of the selected entries: set up once (it may ask the user for what it needs), then run on
    /// the entries it can run on, each giving its result.
    /// </summary>
    public abstract class BaseBatchAction
    {
        public ConnectionEngine Engine { get; set; }

        public Image LargeImage { get; set; }

        public abstract string Name { get; }

        public Image SmallImage { get; set; }

        public virtual bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
        {
            return true;
        }

        public abstract BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter);

        /// <summary>
        /// What the action needs before it runs (null: it does not run).
        /// </summary>
        public virtual BatchActionParameter Setup(Connection[] connections)
        {
            return new BatchActionParameter();
        }
    }
}
