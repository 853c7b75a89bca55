// The kinds of session: virtual machines and their consoles.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each descriptor only fixes the connection type for its base. The parameterless primary
    /// constructors let each one be created with new and no arguments.
    /// </summary>
    public class VirtualPCConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VirtualPC);
    public class WindowsVirtualPCConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.WindowsVirtualPC);
    public class VMwareConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VMWare);
    /// <summary>
    /// This descriptor passes a second number to the base (443), as do the VMRC, XenServer and
    /// Proxmox ones (902, 443, 8006); the others pass only the type.
    /// </summary>
    public class VMwareConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VMWareConsole, 443);
    public class VMwareVmrcConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VMRC, 902);
    public class HyperVConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.HyperVConsole);
    public class XenServerConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.XenServerConsole, 443);
    public class ProxmoxConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ProxmoxConsole, 8006);
    public class VirtualBoxConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VirtualBox);
}
