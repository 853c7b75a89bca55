using Daldevel.RemoteDesktopManager.Business.Synchronizers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Amazon EC2 synchronizer: entries made from the instances of an AWS region.
    /// </summary>
    public class EC2SyncDescriptor() : SyncTypeDescriptor(SyncConnectionType.EC2)
    {
        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            new EC2Synchronizer(new RemoteDesktopManager.Managers.SynchronizerExecutionContext(Engine)).Sync(result, connection);
        }
    }
}
