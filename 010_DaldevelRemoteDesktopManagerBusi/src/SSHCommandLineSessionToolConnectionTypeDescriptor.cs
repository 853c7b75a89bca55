/*
 * The SSH command line session tool kind; passing no isSupported flag leaves it supported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SSHCommandLineSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public SSHCommandLineSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.SSHCommandLine)
        {
        }
    }
}
