using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A kind of session whose settings come from the data source: each engine works on its own copy.
    /// </summary>
    public abstract class ConnectionTypeCoreDescriptor(ConnectionType connectionType) : ConnectionTypeDescriptor(connectionType)
    {
        public ConnectionEngine Engine { get; private set; }

        public ConnectionTypeDescriptor NewInstance() => (ConnectionTypeDescriptor)MemberwiseClone();

        public void LoadEngine(ConnectionEngine engine) => Engine = engine;
    }
}
