/*
 * Reads Azure Resource Manager data over REST: network interfaces, public IP addresses, resource
 * groups and the virtual machines of a subscription. Each public method asks the injected
 * AzureAuthenticator for a bearer token for the management scope. It builds an absolute URL by
 * appending a resource path and an api-version query to the base URL, sends a GET through one
 * shared static HttpClient, and deserializes the JSON reply without regard to property-name case.
 * The two single-resource getters let HTTP and parse errors reach the caller. The list methods
 * catch every exception, log it at low debug level and return the list they hold, which starts
 * empty; both VM listings go through FetchVirtualMachinesAsync.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Daldevel.Az;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.AzureVMs
{
    // Data structures for Azure API responses
    public class AzureVMResource
    {
        // Full resource ID of the VM
        public string Id { get; set; } = string.Empty;
    }

    public class AzureVMBootDiagnostics
    {
        // Whether boot diagnostics is enabled
        public bool Enabled { get; set; }
    }

    public class AzureVMDiagnosticsProfile
    {
        // Boot diagnostics profile
        public AzureVMBootDiagnostics BootDiagnostics { get; set; }
    }

    /// <summary>
    /// Apart from the authenticator, the client keeps no per-instance state; the HttpClient and
    /// serializer options are static and shared by every instance.
    /// </summary>
    public class AzureVMsApiClient
    {
        // Constants
        private static readonly string AZURE_MANAGEMENT_BASE_URL = Environment.GetEnvironmentVariable("RDM_AZURE_MANAGEMENT_URL") ?? "https://management.azure.com";
        /// <summary>
        /// Each of these versions is sent as the api-version query parameter;
        /// GetPublicIpAddressAsync also uses the network interface version.
        /// </summary>
        private const string AZURE_NETWORK_INTERFACE_APIVERSION = "2023-05-01";
        private const string AZURE_RESOURCE_API_VERSION = "2021-04-01";
        private const string AZURE_VM_API_VERSION = "2023-03-01";
        private const string MEDIA_TYPE_APPLICATION_JSON = "application/json";
        /// <summary>
        /// Scope passed to GetToken; the .default suffix asks the identity platform for the
        /// permissions already configured for the management resource instead of naming them one by
        /// one.
        /// </summary>
        private const string SCOPE = "https://management.azure.com/.default";

        /// <summary>
        /// One static client is reused for all requests so connections are pooled; headers are set
        /// on each HttpRequestMessage instead of on the client, because the token can differ from
        /// call to call.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Case-insensitive matching lets the camelCase properties in Resource Manager JSON, such
        /// as id, bind to the PascalCase C# properties.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        private readonly AzureAuthenticator authenticator;

        // Constructor requires an instance of AzureAuthenticator
        public AzureVMsApiClient(AzureAuthenticator authenticator)
        {
            this.authenticator = authenticator;
        }

        // Fetch Network Interface by resource ID
        public async Task<AzureNetworkInterface> GetNetworkInterfaceAsync(string nicResourceId)
        {
            // A token is requested on every call, so any caching is up to AzureAuthenticator; the
            // second argument is passed as null.
            string token = authenticator.GetToken(SCOPE, null);
            // The resource ID is appended directly after the base URL with no separator, so it
            // needs a leading slash, as in
            // /subscriptions/{sub}/resourceGroups/{rg}/providers/Microsoft.Network/networkInterfaces/{name}.
            string url = AZURE_MANAGEMENT_BASE_URL + nicResourceId + "?api-version=" + AZURE_NETWORK_INTERFACE_APIVERSION;

            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MEDIA_TYPE_APPLICATION_JSON));

            var response = await httpClient.SendAsync(request);
            // A non-2xx status throws HttpRequestException; nothing in this method catches it, so
            // the caller sees the failure.
            response.EnsureSuccessStatusCode();

            // The whole body is deserialized as the object, because a single-resource GET returns
            // the resource itself and not a value wrapper.
            return JsonSerializer.Deserialize<AzureNetworkInterface>(await response.Content.ReadAsStringAsync(), options);
        }

        // Fetch Public IP Address by resource ID
        public async Task<AzurePublicIpAddress> GetPublicIpAddressAsync(string publicIpResourceId)
        {
            string token = authenticator.GetToken(SCOPE, null);
            // Built the same way as the network interface URL: the full resource ID is appended
            // after the base URL.
            string url = AZURE_MANAGEMENT_BASE_URL + publicIpResourceId + "?api-version=" + AZURE_NETWORK_INTERFACE_APIVERSION;

            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MEDIA_TYPE_APPLICATION_JSON));

            var response = await httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();

            return JsonSerializer.Deserialize<AzurePublicIpAddress>(await response.Content.ReadAsStringAsync(), options);
        }

        // Fetch resource groups of a subscription
        public async Task<List<AzureResourceGroup>> GetResourceGroupsAsync(string subscriptionId)
        {
            // Validation comes before the try block, so this ArgumentException reaches the caller
            // instead of being logged and swallowed.
            if (string.IsNullOrWhiteSpace(subscriptionId))
            {
                throw new ArgumentException("Subscription ID cannot be null or empty.", nameof(subscriptionId));
            }

            // Starting with an empty list means a caught failure, or a reply without a value
            // property, returns an empty list instead of null.
            var result = new List<AzureResourceGroup>();

            try
            {
                string token = authenticator.GetToken(SCOPE, null);
                string path = "/subscriptions/" + subscriptionId + "/resourcegroups?api-version=" + AZURE_RESOURCE_API_VERSION;
                string mgmtUrl = AZURE_MANAGEMENT_BASE_URL + path;

                var request = new HttpRequestMessage(HttpMethod.Get, mgmtUrl);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MEDIA_TYPE_APPLICATION_JSON));

                var response = await httpClient.SendAsync(request);
                response.EnsureSuccessStatusCode();

                using (JsonDocument doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync()))
                {
                    // List replies wrap their items in a value array, and only that array in this
                    // one reply is read; if it is missing, the empty list stands.
                    if (doc.RootElement.TryGetProperty("value", out JsonElement element))
                    {
                        // If value is JSON null, Deserialize returns null, and the method then
                        // returns null.
                        result = JsonSerializer.Deserialize<List<AzureResourceGroup>>(element.GetRawText(), options);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // Errors are logged at DebugLevel.Low and swallowed, so the caller cannot tell a
                // failure apart from a subscription with no resource groups.
                BusinessManager.LogService.LogDebug("AzureVMsApiClient - HttpRequestException (GetResourceGroups): " + ex.Message, DebugLevel.Low);
            }
            catch (Exception ex)
            {
                BusinessManager.LogService.LogDebug("AzureVMsApiClient - Unexpected error (GetResourceGroups): " + ex.Message, DebugLevel.Low);
            }

            return result;
        }

        // Fetch VMs from specific resource groups under a subscription
        public async Task<List<AzureVirtualMachine>> GetVirtualMachinesByResourceGroupsAsync(string subscriptionId, IEnumerable<string> resourceGroups)
        {
            // Both argument checks run before the loop, so no request is sent for invalid input.
            if (string.IsNullOrWhiteSpace(subscriptionId))
            {
                throw new ArgumentException("Subscription ID cannot be null or empty.", nameof(subscriptionId));
            }

            if (resourceGroups == null)
            {
                throw new ArgumentNullException(nameof(resourceGroups));
            }

            var allVms = new List<AzureVirtualMachine>();
            foreach (string resourceGroup in resourceGroups)
            {
                // Blank group names are skipped, so they never produce a path with an empty
                // segment.
                if (string.IsNullOrWhiteSpace(resourceGroup))
                {
                    continue;
                }

                // Each group costs its own request, awaited one after the other; three groups give
                // three sequential calls, with their VMs appended in group order.
                string path = $"/subscriptions/{subscriptionId}/resourceGroups/{resourceGroup}/providers/Microsoft.Compute/virtualMachines?api-version={AZURE_VM_API_VERSION}";
                // FetchVirtualMachinesAsync logs and swallows HTTP errors, so a group whose
                // request fails adds nothing and the loop moves on to the next group.
                var vms = await FetchVirtualMachinesAsync(path);
                allVms.AddRange(vms);
            }

            return allVms;
        }

        // Fetch VMs across all resource groups under a subscription
        public async Task<List<AzureVirtualMachine>> GetVirtualMachinesBySubscriptionAsync(string subscriptionId)
        {
            if (string.IsNullOrWhiteSpace(subscriptionId))
            {
                throw new ArgumentException("Subscription ID cannot be null or empty.", nameof(subscriptionId));
            }

            // The subscription-wide listing needs one request, where the per-group variant needs
            // one request for each group.
            string path = "/subscriptions/" + subscriptionId + "/providers/Microsoft.Compute/virtualMachines?api-version=" + AZURE_VM_API_VERSION;
            return await FetchVirtualMachinesAsync(path);
        }

        // Helper function to fetch VMs using a specific path
        private async Task<List<AzureVirtualMachine>> FetchVirtualMachinesAsync(string path)
        {
            // Stays empty when a failure is caught or the reply has no value array, so callers get
            // an empty list rather than an exception.
            var result = new List<AzureVirtualMachine>();

            try
            {
                // Get authentication token
                string token = authenticator.GetToken(SCOPE, null);

                // Build management URL
                string mgmtUrl = AZURE_MANAGEMENT_BASE_URL + path;

                var request = new HttpRequestMessage(HttpMethod.Get, mgmtUrl);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MEDIA_TYPE_APPLICATION_JSON));

                var response = await httpClient.SendAsync(request);
                response.EnsureSuccessStatusCode();

                // Extract "value" array containing VM data
                using (JsonDocument doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync()))
                {
                    // As in GetResourceGroupsAsync, only the value array of this one reply is
                    // deserialized.
                    if (doc.RootElement.TryGetProperty("value", out JsonElement element))
                    {
                        result = JsonSerializer.Deserialize<List<AzureVirtualMachine>>(element.GetRawText(), options);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                BusinessManager.LogService.LogDebug("AzureVMsApiClient - HttpRequestException: " + ex.Message, DebugLevel.Low);
            }
            catch (Exception ex)
            {
                BusinessManager.LogService.LogDebug("AzureVMsApiClient - Unexpected error: " + ex.Message, DebugLevel.Low);
            }

            return result;
        }
    }
}
