/*
 * A contact descriptor fixed to the site kind, built without arguments.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ContactTypeSiteDescriptor : ContactTypeDescriptor
    {
        public ContactTypeSiteDescriptor()
            : base(ContactConnectionType.Site)
        {
        }
    }
}
