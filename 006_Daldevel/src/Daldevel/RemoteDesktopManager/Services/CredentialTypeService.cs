/*
 * Gives access to credential-resolver connection type descriptors by forwarding to the static
 * CredentialTypeManager; descriptors can be looked up by connection or by type and subtype.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class CredentialTypeService : IBaseConnectionTypeService<CredentialResolverConnectionType, CredentialResolverConnectionTypeDescriptor>
    {
        public IConnectionTypeDescriptor[] Descriptors => CredentialTypeManager.Descriptors;

        public string ServiceName => "CredentialTypeService";

        public CredentialResolverConnectionTypeDescriptor Find(ConnectionEngine engine, Business.Connection connection)
        {
            return CredentialTypeManager.Find(engine, connection);
        }

        public CredentialResolverConnectionTypeDescriptor Find(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            return CredentialTypeManager.Find(engine, connectionType, connectionSubType);
        }

        /// <summary>
        /// Satisfies the generic interface's typed Descriptors by casting the manager's array; the
        /// cast succeeds only if that array was created as
        /// CredentialResolverConnectionTypeDescriptor[] or a derived array type, and otherwise
        /// throws InvalidCastException on each read.
        /// </summary>
        CredentialResolverConnectionTypeDescriptor[] IBaseConnectionTypeService<CredentialResolverConnectionType, CredentialResolverConnectionTypeDescriptor>.Descriptors =>
            (CredentialResolverConnectionTypeDescriptor[])Descriptors;
    }
}
