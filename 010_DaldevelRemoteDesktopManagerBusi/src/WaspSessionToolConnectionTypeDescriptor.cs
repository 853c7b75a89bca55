/*
 * Describes the Wasp session tool to its base constructor with isSupported set to false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class WaspSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public WaspSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.Wasp, isSupported: false)
        {
        }
    }
}
