/*
 * Describes one kind of contact. Its type ID is not stored: on every read, the contact type
 * manager computes it from the kind and the inherited subtype.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of contact (employee, company, customer...).
    /// </summary>
    public class ContactTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public ContactTypeDescriptor(ContactConnectionType connectionType)
        {
            ConnectionType = connectionType;
        }

        public ContactConnectionType ConnectionType { get; }

        public override string TypeID => ContactTypeManager.GetTypeID(ConnectionType, SubType);
    }
}
