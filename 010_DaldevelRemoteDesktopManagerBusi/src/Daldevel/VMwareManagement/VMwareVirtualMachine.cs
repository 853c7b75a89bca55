namespace Daldevel.VMwareManagement
{
    /// <summary>
    /// A virtual machine of a vCenter: its ID, name, folder path (backslashes) and its guest's IP addresses.
    /// </summary>
    public class VMwareVirtualMachine
    {
        public string VMid { get; set; }

        public string Name { get; set; }

        public string Path { get; set; } = string.Empty;

        public string PrimaryIpAddress { get; set; }

        public List<string> AlternateIpAddresses { get; set; } = new List<string>();
    }
}
