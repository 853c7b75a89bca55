/*
 * Checks the Azure VMs API client against a local server that plays the management API. Each
 * request must carry the fake credential's token for the management scope, and each path with its
 * api-version query maps to canned JSON. The client finds the server through
 * RDM_AZURE_MANAGEMENT_URL. The test walks from resource groups to virtual machines, then to a
 * network interface and its public address, each call using an ID from the previous answer.
 */
using Azure.Core;
using Daldevel.Az;
using Daldevel.RemoteDesktopManager.Business.AzureVMs;

namespace Daldevel.Tests
{
    public class AzureVMsTests
    {
        // The signed-in user's credential: a token per scope.
        class Credential : TokenCredential
        {
            /// <summary>
            /// The token text names the first requested scope, which lets the server check that the
            /// client asked for the management scope. It is valid for one hour.
            /// </summary>
            public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken) => new AccessToken("token for " + requestContext.Scopes[0], DateTimeOffset.Now.AddHours(1));
            public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken) => new(GetToken(requestContext, cancellationToken));
        }

        /// <summary>
        /// The ID is both a path on the server and a value inside the machine's JSON, so the client
        /// is expected to request the ID as given.
        /// </summary>
        const string nic = "/subscriptions/s1/resourceGroups/rg1/providers/Microsoft.Network/networkInterfaces/nic1";
        const string pip = "/subscriptions/s1/resourceGroups/rg1/providers/Microsoft.Network/publicIPAddresses/pip1";

        [Fact]
        public async Task ClientReadsResourceGroupsVirtualMachinesAndTheirAddresses()
        {
            // A request without the expected bearer token gets 401, and any unknown path gets 404.
            // Group rg2 has a name but no ID, so its machine list is found only if the client
            // builds the path from the name.
            using var server = new LocalServer((request, body) => request.Headers["Authorization"] != "Bearer token for https://management.azure.com/.default" ? (401, "") : request.Url.PathAndQuery switch
            {
                "/subscriptions/s1/resourcegroups?api-version=2021-04-01" => (200, @"{""value"":[{""id"":""/subscriptions/s1/resourceGroups/rg1"",""name"":""rg1"",""location"":""canadaeast""},{""name"":""rg2""}]}"),
                "/subscriptions/s1/resourceGroups/rg1/providers/Microsoft.Compute/virtualMachines?api-version=2023-03-01" =>
                    (200, $@"{{""value"":[{{""name"":""vm1"",""properties"":{{""osProfile"":{{""computerName"":""web-1""}},""networkProfile"":{{""networkInterfaces"":[{{""id"":""{nic}""}}]}},""diagnosticsProfile"":{{""bootDiagnostics"":{{""enabled"":true}}}}}}}}]}}"),
                "/subscriptions/s1/resourceGroups/rg2/providers/Microsoft.Compute/virtualMachines?api-version=2023-03-01" => (200, @"{""value"":[{""name"":""vm2""}]}"),
                "/subscriptions/s1/providers/Microsoft.Compute/virtualMachines?api-version=2023-03-01" => (200, @"{""value"":[{""name"":""vm1""},{""name"":""vm2""},{""name"":""vm3""}]}"),
                nic + "?api-version=2023-05-01" => (200, $@"{{""name"":""nic1"",""properties"":{{""ipConfigurations"":[{{""properties"":{{""privateIPAddress"":""10.1.0.4"",""publicIPAddress"":{{""id"":""{pip}""}}}}}}]}}}}"),
                pip + "?api-version=2023-05-01" => (200, @"{""properties"":{""ipAddress"":""20.1.2.3"",""dnsSettings"":{""fqdn"":""web-1.test""}}}"),
                _ => (404, ""),
            });
            Environment.SetEnvironmentVariable("RDM_AZURE_MANAGEMENT_URL", server.Url);
            var client = new AzureVMsApiClient(new AzureAuthenticator(new Credential()));

            var groups = await client.GetResourceGroupsAsync("s1");
            // A blank group name is appended. The expected list holds only vm1 and vm2, so the
            // blank name must add no machines.
            var machines = await client.GetVirtualMachinesByResourceGroupsAsync("s1", groups.Select(g => g.Name).Append(" "));
            var networkInterface = await client.GetNetworkInterfaceAsync(machines[0].Properties.NetworkProfile.NetworkInterfaces[0].Id);
            var address = await client.GetPublicIpAddressAsync(networkInterface.Properties.IpConfigurations[0].Properties.PublicIPAddress.Id);

            Assert.Equal(("rg1", "canadaeast"), (groups[0].Name, groups[0].Location));
            Assert.Equal(new[] { "vm1", "vm2" }, machines.Select(m => m.Name));
            Assert.Equal(("web-1", true), (machines[0].Properties.OsProfile.ComputerName, machines[0].Properties.DiagnosticsProfile.BootDiagnostics.Enabled));
            Assert.Equal(("10.1.0.4", "20.1.2.3", "web-1.test"), (networkInterface.Properties.IpConfigurations[0].Properties.PrivateIPAddress, address.Properties.IpAddress, address.Properties.DnsSettings.Fqdn));
            // The subscription-wide list returns all three machines.
            Assert.Equal(3, (await client.GetVirtualMachinesBySubscriptionAsync("s1")).Count);
            // A blank subscription ID is expected to throw ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => client.GetResourceGroupsAsync(" "));
            // The 404 from an unknown path is expected to surface as HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => client.GetNetworkInterfaceAsync("/missing"));
        }
    }
}
