/*
 * Describes the local PowerShell session tool, passing no isSupported argument, so the base
 * default applies.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PowerShellLocalSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public PowerShellLocalSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.PowerShellLocal)
        {
        }
    }
}
