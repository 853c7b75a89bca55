using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of synchronizer; each engine works on its own copy.
    /// </summary>
    public abstract class SyncTypeDescriptor(SyncConnectionType connectionType) : BaseConnectionTypeDescriptor
    {
        public SyncConnectionType ConnectionType => connectionType;

        public ConnectionEngine Engine { get; private set; }

        public override string TypeID => SyncTypeManager.GetTypeID(ConnectionType, SubType);

        public SyncTypeDescriptor NewInstance(ConnectionEngine engine)
        {
            var descriptor = (SyncTypeDescriptor)MemberwiseClone();
            descriptor.Engine = engine;
            return descriptor;
        }

        /// <summary>
        /// The synchronizer may make its entries from a template group.
        /// </summary>
        public virtual bool SupportTemplateGroup => false;

        /// <summary>
        /// Runs the synchronizer of the entry: the actions on the data source go into the result.
        /// </summary>
        public abstract void Sync(SyncConnectionResult result, Connection connection);
    }
}
