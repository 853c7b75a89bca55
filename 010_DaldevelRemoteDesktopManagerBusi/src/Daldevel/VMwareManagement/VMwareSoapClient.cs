/*
 * Lists a vCenter's virtual machines over SOAP, in one session per call. GetVirtualMachines reads
 * the service content for the references it needs and logs in; the HttpClient's cookie container
 * then carries the session to every later call. It creates a recursive container view of machines
 * and folders and pages through the property collector until no token comes back. It maps each
 * machine, building its folder path from a dictionary of the folders, and logs out in a finally
 * block. Call wraps every request in a vim25 envelope and turns a SOAP fault into an exception.
 */
using System.Net;
using System.Xml.Linq;

namespace Daldevel.VMwareManagement
{
    /// <summary>
    /// A client of the vSphere web services (SOAP, /sdk): logs in with the user's name and password, reads the
    /// virtual machines and folders through a container view and the property collector, and logs out. The host is
    /// a name (https) or a full address.
    /// </summary>
    public class VMwareSoapClient : IVMwareClient
    {
        private static readonly XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        private readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private readonly string userName;
        private readonly string password;

        public VMwareSoapClient(string host, string userName, string password)
        {
            this.http.BaseAddress = GetServerUri(host);
            this.userName = userName;
            this.password = password;
        }

        internal static Uri GetServerUri(string host)
        {
            return new Uri(host.Contains("://") ? host : "https://" + host);
        }

        public List<VMwareVirtualMachine> GetVirtualMachines(string datacenterId, bool guestInfo)
        {
            // ServiceInstance is the fixed root reference; its answer names the session manager,
            // root folder, view manager and property collector used below.
            var content = this.Call("RetrieveServiceContent", Ref("_this", "ServiceInstance", "ServiceInstance")).Element("returnval")!;
            var sessionManager = Ref("_this", content, "sessionManager");
            // Login sits outside the try, so a failed login throws before any Logout is sent.
            this.Call("Login", sessionManager, new XElement("userName", this.userName), new XElement("password", this.password));
            try
            {
                // With a datacenter ID the view covers only that datacenter; without one it starts
                // at the root folder.
                var container = string.IsNullOrEmpty(datacenterId) ? Ref("container", content, "rootFolder") : Ref("container", "Datacenter", datacenterId);
                var view = this.Call("CreateContainerView", Ref("_this", content, "viewManager"), container,
                    new XElement("type", "VirtualMachine"), new XElement("type", "Folder"), new XElement("recursive", "true")).Element("returnval")!.Value;

                // Guest properties are requested only when guestInfo is set, so without it the
                // primary address stays null and the alternates stay empty.
                var vmProperties = guestInfo ? new[] { "name", "parent", "guest.ipAddress", "guest.net" } : new[] { "name", "parent" };
                // The view object itself is skipped, and the traversal through its view property
                // reaches every machine and folder it holds, each with the properties listed for
                // its type.
                var spec = new XElement("specSet",
                    new XElement("propSet", new XElement("type", "VirtualMachine"), vmProperties.Select(p => new XElement("pathSet", p))),
                    new XElement("propSet", new XElement("type", "Folder"), new XElement("pathSet", "name"), new XElement("pathSet", "parent")),
                    new XElement("objectSet", Ref("obj", "ContainerView", view), new XElement("skip", "true"),
                        new XElement("selectSet", new XAttribute(xsi + "type", "TraversalSpec"), new XElement("type", "ContainerView"), new XElement("path", "view"), new XElement("skip", "false"))));
                var collector = Ref("_this", content, "propertyCollector");

                var objects = new List<XElement>();
                // An empty options element leaves the page size to the server; each page's token
                // fetches the next, and a page without a token ends the loop.
                var result = this.Call("RetrievePropertiesEx", collector, spec, new XElement("options")).Element("returnval");
                while (result != null)
                {
                    objects.AddRange(result.Elements("objects"));
                    var token = result.Element("token")?.Value;
                    result = token == null ? null : this.Call("ContinueRetrievePropertiesEx", collector, new XElement("token", token)).Element("returnval");
                }

                // Folders are keyed by managed object ID, the same value that a parent reference
                // holds.
                var folders = objects.Where(o => (string)o.Element("obj")!.Attribute("type") == "Folder").ToDictionary(o => o.Element("obj")!.Value);
                return objects.Where(o => (string)o.Element("obj")!.Attribute("type") == "VirtualMachine").Select(o =>
                {
                    // Collects every ipAddress element under guest.net, at any depth; the primary
                    // address is then left out of the alternates.
                    var addresses = Property(o, "guest.net")?.Descendants("ipAddress").Select(a => a.Value).ToList() ?? new List<string>();
                    var primary = Property(o, "guest.ipAddress")?.Value;
                    return new VMwareVirtualMachine
                    {
                        VMid = o.Element("obj")!.Value,
                        Name = Property(o, "name")?.Value,
                        Path = GetFolderPath(folders, Property(o, "parent")),
                        PrimaryIpAddress = primary,
                        AlternateIpAddresses = addresses.Where(a => a != primary).ToList(),
                    };
                }).ToList();
            }
            finally
            {
                this.Call("Logout", sessionManager);
            }
        }

        // The folders from the datacenter's virtual machine folder (left out) down to the parent.
        private static string GetFolderPath(Dictionary<string, XElement> folders, XElement? parent)
        {
            var names = new List<string>();
            // For a machine in Linux\Prod under the datacenter's vm folder, Prod is added, then
            // Linux before it; vm's parent is the datacenter, so the loop stops and returns
            // "Linux\Prod". A machine directly in vm gets an empty string.
            while (parent != null && (string)parent.Attribute("type") == "Folder" && folders.TryGetValue(parent.Value, out var folder))
            {
                parent = Property(folder, "parent");
                if (parent == null || (string)parent.Attribute("type") != "Folder")
                {
                    break;
                }

                names.Insert(0, Property(folder, "name")!.Value);
            }

            return string.Join("\\", names);
        }

        private static XElement? Property(XElement objectContent, string name)
        {
            // Returns null when the object carries no propSet of that name.
            return objectContent.Elements("propSet").FirstOrDefault(p => p.Element("name")?.Value == name)?.Element("val");
        }

        private static XElement Ref(string name, string type, string value)
        {
            // Ref("_this", "ServiceInstance", "ServiceInstance") gives <_this
            // type="ServiceInstance">ServiceInstance</_this>.
            return new XElement(name, new XAttribute("type", type), value);
        }

        private static XElement Ref(string name, XElement content, string reference)
        {
            var element = content.Element(reference)!;
            return Ref(name, (string)element.Attribute("type")!, element.Value);
        }

        // One call: the body's elements are in the vim25 namespace; the answer's body element, without namespaces.
        private XElement Call(string method, params object[] arguments)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace vim = "urn:vim25";
            var body = new XElement(vim + method, arguments);
            // Arguments are built without a namespace, so every element, nested ones included, is
            // moved into vim25 here; attributes keep their own namespaces.
            foreach (var element in body.DescendantsAndSelf())
            {
                element.Name = vim + element.Name.LocalName;
            }

            var envelope = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "xsi", xsi), new XElement(soap + "Body", body)));
            var request = new HttpRequestMessage(HttpMethod.Post, "/sdk") { Content = new StringContent(envelope.ToString(), System.Text.Encoding.UTF8, "text/xml") };
            request.Headers.Add("SOAPAction", "urn:vim25/7.0.3.0");
            using var response = this.http.Send(request);
            // The body is read whatever the HTTP status, so a fault reply is reported by the Fault
            // check below rather than by the status code.
            var answer = XDocument.Parse(response.Content.ReadAsStringAsync().Result);
            foreach (var element in answer.Descendants())
            {
                // Stripping namespaces lets callers use plain local names such as returnval,
                // propSet and token.
                element.Name = element.Name.LocalName;
            }

            var result = answer.Descendants("Body").Single().Elements().Single();
            if (result.Name == "Fault")
            {
                throw new InvalidOperationException("vCenter: " + result.Element("faultstring")?.Value);
            }

            return result;
        }
    }
}
