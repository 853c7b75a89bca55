/*
 * Models a public IP address as nested classes: Properties carries the address and, when set,
 * DnsSettings holding its Fqdn.
 */
namespace Daldevel.RemoteDesktopManager.Business.AzureVMs
{
    // A public IP address (Microsoft.Network/publicIPAddresses): the address and its DNS name.
    public class AzurePublicIpAddress
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public PublicIpAddressProperties Properties { get; set; } = new PublicIpAddressProperties();

        public class PublicIpAddressProperties
        {
            public string IpAddress { get; set; } = string.Empty;

            /// <summary>
            /// Has no initializer, so it is null until set; check it before reading Fqdn.
            /// </summary>
            public PublicIpAddressDnsSettings DnsSettings { get; set; }
        }

        public class PublicIpAddressDnsSettings
        {
            public string Fqdn { get; set; } = string.Empty;
        }
    }
}
