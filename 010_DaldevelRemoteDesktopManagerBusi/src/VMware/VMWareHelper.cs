using Daldevel.VMwareManagement;

namespace Daldevel.RemoteDesktopManager.Business.VMware
{
    public static class VMWareHelper
    {
        /// <summary>
        /// The virtual machines that the client reads (of one datacenter when its ID is set); a failure is logged and
        /// kept as the error string.
        /// </summary>
        public static VMwareHostSystem GetVMwareHostSystemFromClient(IVMwareClient client, bool guestInfo, string datacenterId, VMWareLogger logger)
        {
            var result = new VMwareHostSystem();
            try
            {
                result.Machines = client.GetVirtualMachines(datacenterId, guestInfo);
                logger.LogDebug?.Invoke($"VMware: {result.Machines.Count} virtual machines");
            }
            catch (Exception ex)
            {
                logger.LogError?.Invoke(ex);
                result.ErrorString = ex.Message;
            }

            return result;
        }
    }
}
