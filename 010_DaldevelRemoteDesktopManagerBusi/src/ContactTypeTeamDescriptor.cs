/*
 * A contact descriptor fixed to the team kind, built without arguments.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ContactTypeTeamDescriptor : ContactTypeDescriptor
    {
        public ContactTypeTeamDescriptor()
            : base(ContactConnectionType.Team)
        {
        }
    }
}
