using System.Linq;
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The kinds of vault and the kinds of entry each may hold.
    /// </summary>
    public static class VaultContentTypeManager
    {
        private static readonly VaultContentTypeDescriptor[] descriptors = { new VaultContentTypeDescriptor(VaultContentType.Default) };

        public static VaultContentTypeDescriptor Find(VaultContentType vaultContentType) => descriptors.FirstOrDefault(d => d.VaultContentType == vaultContentType);

        public static VaultContentType GetVaultContentType(ConnectionEngine engine) => engine.DataSourceSettings.VaultContentType;
    }
}
