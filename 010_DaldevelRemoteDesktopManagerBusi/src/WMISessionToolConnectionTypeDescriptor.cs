/*
 * Describes the WMI session tool to its base constructor with isSupported set to false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class WMISessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public WMISessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.WMI, isSupported: false)
        {
        }
    }
}
