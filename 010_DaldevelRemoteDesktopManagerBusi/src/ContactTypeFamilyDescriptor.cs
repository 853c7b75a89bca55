/*
 * A contact descriptor fixed to the family kind, built without arguments.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ContactTypeFamilyDescriptor : ContactTypeDescriptor
    {
        public ContactTypeFamilyDescriptor()
            : base(ContactConnectionType.Family)
        {
        }
    }
}
