using Daldevel.RemoteDesktopManager.Business.Synchronizers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Bitwarden synchronizer: credential entries made from the logins of a Bitwarden vault.
    /// </summary>
    public class BitwardenSyncDescriptor() : SyncTypeDescriptor(SyncConnectionType.Bitwarden)
    {
        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            new BitwardenSynchronizer(new RemoteDesktopManager.Managers.SynchronizerExecutionContext(Engine)).Sync(result, connection);
        }
    }
}
