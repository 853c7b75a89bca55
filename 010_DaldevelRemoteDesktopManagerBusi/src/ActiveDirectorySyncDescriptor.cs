using Daldevel.RemoteDesktopManager.Business.Synchronizers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Active Directory synchronizer: RDP entries made from the computers of a domain, read over LDAP.
    /// </summary>
    public class ActiveDirectorySyncDescriptor() : SyncTypeDescriptor(SyncConnectionType.ActiveDirectory)
    {
        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            new ActiveDirectorySynchronizer(new RemoteDesktopManager.Managers.SynchronizerExecutionContext(Engine)).Sync(result, connection);
        }
    }
}
