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

        public override string TypeID => "Sync" + ConnectionType + SubType;

        public SyncTypeDescriptor NewInstance(ConnectionEngine engine)
        {
            var descriptor = (SyncTypeDescriptor)MemberwiseClone();
            descriptor.Engine = engine;
            return descriptor;
        }
    }
}
