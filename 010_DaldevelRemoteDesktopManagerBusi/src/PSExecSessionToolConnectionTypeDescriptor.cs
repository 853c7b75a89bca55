/*
 * Describes the PSExec session tool, passed to its base descriptor with isSupported set to false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PSExecSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public PSExecSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.PSExec, isSupported: false)
        {
        }
    }
}
