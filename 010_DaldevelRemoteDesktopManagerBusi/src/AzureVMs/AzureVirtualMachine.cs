/*
 * Models a virtual machine as nested classes: Properties carries its VmId, OsProfile with
 * ComputerName, NetworkProfile listing interfaces, and DiagnosticsProfile.
 */
namespace Daldevel.RemoteDesktopManager.Business.AzureVMs
{
    // A virtual machine (Microsoft.Compute/virtualMachines): its computer name, network interfaces and diagnostics.
    public class AzureVirtualMachine
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        public VirtualMachineProperties Properties { get; set; } = new VirtualMachineProperties();

        public class VirtualMachineProperties
        {
            public string VmId { get; set; } = string.Empty;

            /// <summary>
            /// Created empty by default, so ComputerName reads as an empty string, not a null
            /// profile.
            /// </summary>
            public VirtualMachineOsProfile OsProfile { get; set; } = new VirtualMachineOsProfile();

            public VirtualMachineNetworkProfile NetworkProfile { get; set; } = new VirtualMachineNetworkProfile();

            /// <summary>
            /// The only profile without an initializer, so it is null until set.
            /// </summary>
            public AzureVMDiagnosticsProfile DiagnosticsProfile { get; set; }
        }

        public class VirtualMachineOsProfile
        {
            public string ComputerName { get; set; } = string.Empty;
        }

        public class VirtualMachineNetworkProfile
        {
            /// <summary>
            /// Holds AzureVMResource references to the interfaces, not their data; starts empty.
            /// </summary>
            public List<AzureVMResource> NetworkInterfaces { get; set; } = new List<AzureVMResource>();
        }
    }
}
