/*
 * Describes the PowerShell session tool, marked not supported, unlike the local PowerShell tool,
 * which passes no flag.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PowerShellSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public PowerShellSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.PowerShell, isSupported: false)
        {
        }
    }
}
