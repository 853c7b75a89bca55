using Daldevel.VMwareManagement;

namespace Daldevel.RemoteDesktopManager.Business.VMware
{
    /// <summary>
    /// What a vCenter gave: its virtual machines, or why it gave none.
    /// </summary>
    public class VMwareHostSystem
    {
        public List<VMwareVirtualMachine> Machines { get; set; } = new List<VMwareVirtualMachine>();

        public string ErrorString { get; set; }
    }
}
