/*
 * Lets contact types be looked up through the generic type-service interface, with each member
 * calling the static ContactTypeManager. The property returns the descriptor array as the
 * interface type, and the two explicit interface properties cast that same array to
 * ContactTypeDescriptor[].
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ContactTypeService : IBaseConnectionTypeService<ContactConnectionType, ContactTypeDescriptor>, IContactTypeService
    {
        public IConnectionTypeDescriptor[] Descriptors => ContactTypeManager.Descriptors;
        public string ServiceName => "ContactTypeService";

        /// <summary>
        /// A reference cast rather than a copy; it works only when the manager's array object
        /// really is a ContactTypeDescriptor[] (or an array of a derived type), and otherwise it
        /// throws InvalidCastException.
        /// </summary>
        ContactTypeDescriptor[] IBaseConnectionTypeService<ContactConnectionType, ContactTypeDescriptor>.Descriptors => (ContactTypeDescriptor[])Descriptors;
        ContactTypeDescriptor[] IContactTypeService.Descriptors => (ContactTypeDescriptor[])Descriptors;

        public ContactTypeDescriptor Find(ContactConnectionType connectionType, string connectionSubType)
        {
            return ContactTypeManager.Find(connectionType, connectionSubType);
        }

        /// <summary>
        /// The engine is not passed on, so this returns the same descriptor as the two-argument
        /// Find for the same type and subtype.
        /// </summary>
        public ContactTypeDescriptor Find(ConnectionEngine engine, ContactConnectionType connectionType, string connectionSubType)
        {
            return ContactTypeManager.Find(connectionType, connectionSubType);
        }

        public string FormatContactName(ConnectionEngine engine, string contactID)
        {
            return ContactTypeManager.FormatContactName(engine, contactID);
        }

        /// <summary>
        /// Formats a name from a contact connection object, whereas the overload above starts from
        /// a contact id string.
        /// </summary>
        public string FormatContactName(ConnectionEngine engine, Connection contactConnection)
        {
            return ContactTypeManager.FormatContactName(engine, contactConnection);
        }

        public string GetTypeID(ContactConnectionType connectionType, string connectionSubType)
        {
            return ContactTypeManager.GetTypeID(connectionType, connectionSubType);
        }
    }
}
