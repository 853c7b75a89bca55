/*
 * Models a network interface as nested classes: an address is reached through Properties, each
 * IpConfiguration's Properties, then PrivateIPAddress or PublicIPAddress.
 */
namespace Daldevel.RemoteDesktopManager.Business.AzureVMs
{
    // A network interface (Microsoft.Network/networkInterfaces): the private address and public address resource of
    // each of its IP configurations.
    public class AzureNetworkInterface
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public NetworkInterfaceProperties Properties { get; set; } = new NetworkInterfaceProperties();

        public class NetworkInterfaceProperties
        {
            /// <summary>
            /// Starts empty, so it can be enumerated without a null check.
            /// </summary>
            public List<IpConfiguration> IpConfigurations { get; set; } = new List<IpConfiguration>();
        }

        public class IpConfiguration
        {
            public IpConfigurationProperties Properties { get; set; } = new IpConfigurationProperties();
        }

        public class IpConfigurationProperties
        {
            public string PrivateIPAddress { get; set; } = string.Empty;

            /// <summary>
            /// Holds a resource reference, not the address; with no initializer it stays null until
            /// set.
            /// </summary>
            public AzureVMResource PublicIPAddress { get; set; }
        }
    }
}
