/*
 * Exposes sync connection types by forwarding to static SyncTypeManager members. The public
 * Descriptors returns the manager's array as IConnectionTypeDescriptor[], and the two explicit
 * typed versions reuse that array with an as cast.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class SyncTypeService : IBaseConnectionTypeService<SyncConnectionType, SyncTypeDescriptor>, ISyncTypeService
    {
        public IConnectionTypeDescriptor[] Descriptors => SyncTypeManager.Descriptors;

        public string ServiceName
        {
            get { return "ContactTypeService"; }
        }

        /// <summary>
        /// The as cast returns the same array when its runtime type is SyncTypeDescriptor[] or an
        /// array of a derived type, and null otherwise. It never copies or converts elements.
        /// </summary>
        SyncTypeDescriptor[] IBaseConnectionTypeService<SyncConnectionType, SyncTypeDescriptor>.Descriptors => Descriptors as SyncTypeDescriptor[];
        SyncTypeDescriptor[] ISyncTypeService.Descriptors => Descriptors as SyncTypeDescriptor[];

        public SyncTypeDescriptor Find(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
        {
            return SyncTypeManager.Find(engine, connectionType, connectionSubType);
        }

        public string GetTypeID(SyncConnectionType connectionType, string connectionSubType)
        {
            return SyncTypeManager.GetTypeID(connectionType, connectionSubType);
        }

        public void Reset()
        {
            SyncTypeManager.Reset();
        }
    }
}
