/*
 * Describes the AutoIT session tool kind; the base receives its type and isSupported false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AutoITSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public AutoITSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.AutoIT, isSupported: false)
        {
        }
    }
}
