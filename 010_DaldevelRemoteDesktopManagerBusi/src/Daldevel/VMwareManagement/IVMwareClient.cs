namespace Daldevel.VMwareManagement
{
    /// <summary>
    /// A client of a vCenter (or ESXi) server.
    /// </summary>
    public interface IVMwareClient
    {
        /// <summary>
        /// The virtual machines of the server, or of one datacenter when datacenterId is set; with guestInfo, their
        /// guest's IP addresses too.
        /// </summary>
        List<VMwareVirtualMachine> GetVirtualMachines(string datacenterId, bool guestInfo);
    }
}
