/*
 * Lists a vCenter's virtual machines over the REST API, in one session per call.
 * GetVirtualMachines logs in and keeps the session ID in the HttpClient's default headers for the
 * later requests. It lists the machines, tags each with a folder name and can fill in guest
 * addresses. A finally block deletes the session and removes the header.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;

namespace Daldevel.VMwareManagement
{
    /// <summary>
    /// A client of the vSphere Automation REST API (/api): a session from the user's name and password, the virtual
    /// machines by folder, and their guest's addresses. The host is a name (https) or a full address.
    /// </summary>
    public class VMwareRestClient : IVMwareClient
    {
        private readonly HttpClient http = new HttpClient();
        private readonly string userName;
        private readonly string password;

        public VMwareRestClient(string host, string userName, string password)
        {
            this.http.BaseAddress = VMwareSoapClient.GetServerUri(host);
            this.userName = userName;
            this.password = password;
        }

        public List<VMwareVirtualMachine> GetVirtualMachines(string datacenterId, bool guestInfo)
        {
            var login = new HttpRequestMessage(HttpMethod.Post, "/api/session");
            login.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(this.userName + ":" + this.password)));
            var session = this.Send(login)!.GetValue<string>();
            this.http.DefaultRequestHeaders.Add("vmware-api-session-id", session);
            try
            {
                // The filter ends with "&" so another parameter can follow: "datacenter-2" gives
                // "datacenters=datacenter-2&". With no ID the filter is empty and every machine is
                // listed.
                var filter = string.IsNullOrEmpty(datacenterId) ? string.Empty : "datacenters=" + Uri.EscapeDataString(datacenterId) + "&";
                var machines = this.Get("/api/vcenter/vm?" + filter).AsArray()
                    .Select(vm => new VMwareVirtualMachine { VMid = (string)vm!["vm"], Name = (string)vm["name"] }).ToList();

                foreach (var folder in this.Get("/api/vcenter/folder?" + filter + "type=VIRTUAL_MACHINE").AsArray())
                {
                    foreach (var vm in this.Get("/api/vcenter/vm?folders=" + Uri.EscapeDataString((string)folder!["folder"])).AsArray())
                    {
                        // Path gets only the folder's own name, not its parents'. A machine listed
                        // by several folders keeps the last one, and a machine listed by none
                        // keeps a null path.
                        machines.Where(m => m.VMid == (string)vm!["vm"]).ToList().ForEach(m => m.Path = (string)folder["name"]);
                    }
                }

                if (guestInfo)
                {
                    foreach (var machine in machines)
                    {
                        // Guest calls tolerate a 503, so a machine without guest data gets an
                        // empty address list and, below, a null primary address.
                        var addresses = this.Get($"/api/vcenter/vm/{machine.VMid}/guest/networking/interfaces", true)?.AsArray()
                            .SelectMany(i => i!["ip"]?["ip_addresses"]?.AsArray() ?? new JsonArray())
                            .Select(a => (string)a!["ip_address"]).ToList() ?? new List<string>();
                        machine.PrimaryIpAddress = (string)this.Get($"/api/vcenter/vm/{machine.VMid}/guest/identity", true)?["ip_address"];
                        machine.AlternateIpAddresses = addresses.Where(a => a != machine.PrimaryIpAddress).ToList();
                    }
                }

                return machines;
            }
            finally
            {
                this.Send(new HttpRequestMessage(HttpMethod.Delete, "/api/session"));
                this.http.DefaultRequestHeaders.Remove("vmware-api-session-id");
            }
        }

        private JsonNode? Get(string path, bool guest = false) => this.Send(new HttpRequestMessage(HttpMethod.Get, path), guest);

        // A guest without VMware Tools has no guest information (503): null.
        private JsonNode? Send(HttpRequestMessage request, bool guest = false)
        {
            using var response = this.http.Send(request);
            if (guest && response.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
            {
                return null;
            }

            // Outside guest calls, any non-success status throws here, including on login and on
            // deleting the session.
            response.EnsureSuccessStatusCode();
            var text = response.Content.ReadAsStringAsync().Result;
            // An empty body, as a session delete may return, gives null instead of a parse error.
            return string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);
        }
    }
}
