/*
 * Describes one kind of credential entry. Its type ID is not stored: on every read, the credential
 * type manager computes it from the kind and the inherited subtype.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of credential entry.
    /// </summary>
    public class CredentialResolverConnectionTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType connectionType)
        {
            ConnectionType = connectionType;
        }

        public CredentialResolverConnectionType ConnectionType { get; }

        public override string TypeID => CredentialTypeManager.GetTypeID(ConnectionType, SubType);
    }
}
