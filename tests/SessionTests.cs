/*
 * Tests the services used to open a session: reachability by port and by HTTP status, Wake-on-LAN,
 * random port selection, MAC address detection, RDP value mappings and gateway injection, keyboard
 * layouts, Intel AMT power requests, expired entries and network reachability. Each check runs
 * against real sockets, UDP clients or HTTP listeners on the loopback address. Port tests start a
 * TcpListener on port 0 so the OS picks a free port, then stop it so the same check flips from
 * true to false. Tests that expect messages on standard error redirect Console.Error and restore
 * it in a finally block.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Core;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // Opening a session: reachability, Wake-on-LAN, ports.
    [Collection("App state")]
    public class SessionTests : DataFolderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with this timeout.
        /// OptionManager.Options is shared, so the value stays set after the test ends.
        /// </summary>
        public SessionTests() => OptionManager.Options.PingTimeout = 2000;

        /// <summary>
        /// Port 0 lets the OS choose any free port. The listener is started before it is returned,
        /// so connections to it succeed right away.
        /// </summary>
        static TcpListener Listen()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// The real port is known only after Start, and it is read from the bound local endpoint.
        /// </summary>
        static int PortOf(TcpListener listener) => ((IPEndPoint)listener.LocalEndpoint).Port;

        [Fact]
        public void AHostIsOnlineWhenItsPortAnswers()
        {
            var listener = Listen();
            var port = PortOf(listener);
            var service = new PingService();
            // With CustomPort the check is a TCP connect to Port, so the loopback listener alone
            // makes the host online.
            var parameter = new IsOnlineParameter { Host = "127.0.0.1", Port = port, Method = PingConnectionMethod.CustomPort };

            Assert.True(service.IsOnline(parameter));
            // The .invalid top-level name is reserved and never resolves, so the first host that
            // answers is "localhost". The port comes from the connection's HostPort.
            Assert.Equal("localhost", service.IsOnlineAlternateHostList(null, new Connection { HostPort = port }, ["no-such-host.invalid", "localhost"], PingConnectionMethod.CustomPort));

            // Once the listener stops, nothing accepts on the port and the same parameter reports
            // offline.
            listener.Stop();
            Assert.False(service.IsOnline(parameter));
            // A connection with no host is expected to give Unknown, not Offline. A connection
            // that names this machine with default settings gives Online.
            Assert.Equal(ConnectionIsAvailable.Unknown, service.GetIsOnlineResult(null, new Connection()));
            Assert.Equal(ConnectionIsAvailable.Online, service.GetIsOnlineResult(null, new Connection { Host = Dns.GetHostName() }));
        }

        [Fact]
        public void AWebPageIsOnlineByItsStatus()
        {
            // Every request gets status 503 with an empty body, so only the status decides each
            // check.
            using var server = new LocalServer((request, body) => (503, ""));
            var host = new Uri(server.Url);
            var parameter = new IsOnlineParameter { Host = server.Url, Method = PingConnectionMethod.HTTPRequest, CheckHTTPCodeTimeout = 5 };

            // With the default rules, a 503 page counts as offline.
            Assert.False(new PingService().IsUrlOnline(server.Url));
            Assert.False(PingManager.IsOnline(parameter));
            // The comma-separated custom status list adds 503 to the accepted codes, so the same
            // page now counts as online.
            parameter.CheckHTTPCodeCustomStatus = "200, 503";
            Assert.True(PingManager.IsOnline(parameter));
        }

        [Fact]
        public void WakeOnLanSendsTheMagicPacketForTheEntrysMac()
        {
            using var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // The variable points the packet at the local receiver's endpoint, so the test can
            // read what WakeUp sent.
            Environment.SetEnvironmentVariable("RDM_WAKE_ON_LAN_ADDRESS", receiver.Client.LocalEndPoint.ToString());
            var connection = new Connection { MetaInformation = { MAC = "00-11-22-aa-bb-cc" } };

            Assert.True(new PingService().WakeUp(connection));

            IPEndPoint from = null;
            // Receive blocks until the datagram arrives.
            var packet = receiver.Receive(ref from);
            // A magic packet is 6 bytes of 0xFF followed by the MAC repeated 16 times: 6 + 16 × 6
            // = 102 bytes.
            Assert.Equal(102, packet.Length);
            Assert.All(packet.Take(6), b => Assert.Equal(0xFF, b));
            // Bytes 96 to 101 are the 16th copy of the MAC. The lower-case hex pairs of the dashed
            // string parse to the same bytes as upper case.
            Assert.Equal(new byte[] { 0x00, 0x11, 0x22, 0xAA, 0xBB, 0xCC }, packet.Skip(96));

            // Three bytes cannot form a MAC address, so no packet is built and WakeUp returns
            // false.
            connection.MetaInformation.MAC = "00-11-22";
            Assert.False(PingManager.WakeUp(connection));
        }

        [Fact]
        public void APortInUseIsNotPickedAtRandom()
        {
            var listener = Listen();
            var port = PortOf(listener);
            var service = new PortService();

            // The bound listener makes the port count as in use.
            Assert.True(service.IsPortInUse(port));
            // The range holds only the busy port, so with checkPortInUse nothing is left and 0
            // means no port was found.
            Assert.Equal(0, service.RandomPort(null, port, port, false, false, checkPortInUse: true));
            // Without the in-use check, the only port in the range is returned even though it is
            // busy.
            Assert.Equal(port, service.RandomPort(null, port, port, false, false));
            // Both bounds are inclusive: 50000 to 50002 minus the two excluded ports leaves only
            // 50002.
            Assert.Equal(50002, service.RandomPort(null, 50000, 50002, excludedCustomPorts: [50000, 50001]));
            // Every port from 1000 to 1023 is below 1024 and counts as well-known, so excluding
            // them leaves no candidate and 0 is returned.
            Assert.Equal(0, service.RandomPort(null, 1000, 1023, excludeWellKnownPorts: true, excludeRegisteredPorts: false));
            listener.Stop();
            Assert.False(service.IsPortInUse(port));
        }

        [Fact]
        public void TheMacAddressOfAnEntryIsDetectedAndSaved()
        {
            // This is the interface that carries the machine's local IP, whose physical address
            // the detection should find. First throws if no interface has that address.
            var card = NetworkInterface.GetAllNetworkInterfaces().First(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == PingManager.LocalIP));
            var entry = new Connection { ConnectionType = ConnectionType.RDP, Name = "this machine", Host = PingManager.LocalIP };
            // The action saves through the current engine, so the engine is set globally and also
            // kept here.
            var engine = EngineCurrencyManager.CurrentEngine = EntryTypeTests.Engine(entry);
            // An XML file in the test's folder lets the saved entry be read back from disk.
            engine.DataSource = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") };
            var action = new BatchActionDetectMacAddress { Engine = engine };

            Assert.True(action.CanExecute(entry, new BatchActionParameter()));
            Assert.Equal(BatchActionResultStatus.Success, action.Execute(entry, new BatchActionParameter()).Status);
            // PhysicalAddress.ToString gives hex digits with no separators, so the colons of the
            // saved MAC are removed before comparing. Single also checks that exactly one entry
            // was saved.
            Assert.Equal(card.GetPhysicalAddress().ToString(), Assert.Single(((XmlConnectionDataSource)engine.DataSource).LoadConnections()).MetaInformation.MAC.Replace(":", ""));

            // the loopback card has no address of its own, nor has the ARP cache one for it
            entry.Host = "127.0.0.1";
            var result = action.Execute(entry, new BatchActionParameter());
            // The status and the user-facing message are compared together as one tuple.
            Assert.Equal((BatchActionResultStatus.OperationFailed, "Mac address could not be detected"), (result.Status, result.Message));
        }

        [Fact]
        public void TheRDPServiceGivesAnRDPFilesValuesAndPutsAnEntryBehindItsGateway()
        {
            var service = new RDPService();
            // The credential target is "TERMSRV/" followed by the host.
            Assert.Equal("TERMSRV/127.0.0.1", service.BuildCredentialTarget("127.0.0.1"));
            // Six mappings between enum values and integers, in both directions, are checked in
            // one tuple.
            Assert.Equal((AuthentificationLevel.WarnMe, 0u, 24, 2, SoundHook.DoNotPlay, 1),
                (service.GetAuthenticationLevel(2), service.GetAuthentificationLevelIntValue(AuthentificationLevel.ConnectAndDontWarnMe), service.GetColorIntValue(ScreenColor.Colors24Bit),
                service.GetKeyboardHookIntValue(KeyboardHook.InFullScreenMode), service.GetSoundHook(2), service.GetSoundHookIntValue(SoundHook.LeaveAtRemoteComputer)));
            // Automatic is expected to map to FullMode, while SmallCacheMode keeps its own value.
            Assert.Equal((ClientSpec.FullMode, ClientSpec.SmallCacheMode), (service.ToClientProtocolSpec(RDPClientSpec.Automatic), service.ToClientProtocolSpec(RDPClientSpec.SmallCacheMode)));

            var gateway = new Connection { ConnectionType = ConnectionType.Gateway, Host = "127.0.0.1", HostUserName = "gw", HostDomain = "CORP", HostPassword = "gw-secret" };
            var entry = new Connection { ConnectionType = ConnectionType.RDP, Host = "127.0.0.1" };
            var engine = EntryTypeTests.Engine(gateway, entry);
            // A GUID that matches no entry leaves the RDP gateway settings untouched, so the host
            // name stays null.
            service.InjectGateway(engine, entry, Guid.NewGuid().ToString());
            Assert.Null(entry.RDP.GatewayHostname);
            // The real gateway's ID copies its host and credentials into the entry and sets
            // profile usage to Specific and usage to Always.
            service.InjectGateway(engine, entry, gateway.ID.ToString());
            Assert.Equal(("127.0.0.1", "gw", "CORP", "gw-secret", RDPGatewayProfileUsageMethod.Specific, RDPGatewayUsageMethod.Always),
                (entry.RDP.GatewayHostname, entry.RDP.GatewayUserName, entry.RDP.GatewayDomain, entry.RDP.GatewayPassword, entry.RDP.GatewayProfileUsageMethod, entry.RDP.GatewayUsageMethod));
        }

        [Fact]
        public void AKeyboardLayoutIsNamedFromItsIdentifier()
        {
            var service = new RDPService();
            // The table has string columns ID and Name, and the IDs are eight hex digits.
            Assert.Contains(service.GetKeyboardLayoutDataTable().Rows.Cast<System.Data.DataRow>(), row => (string)row["ID"] == "0000040C" && (string)row["Name"] == "French (France)");
            // The identifier is read as hex: "00000409" gives 0x409.
            Assert.Equal((0x409, "English (United States)"), (service.GetKeyboardLayoutId("00000409"), service.GetKeyboardLayoutName("00000409")));
            // An empty identifier gives 0 and an empty name instead of throwing.
            Assert.Equal((0, string.Empty), (service.GetKeyboardLayoutId(string.Empty), service.GetKeyboardLayoutName(string.Empty)));
        }

        // An Intel AMT machine's web service on 127.0.0.1:16992: Digest sign-in (admin / P@ss), then it keeps the SOAP
        // requests it was sent.
        sealed class AmtDevice : IDisposable
        {
            /// <summary>
            /// This listener serves only the fixed AMT address and port below.
            /// </summary>
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Holds the bodies of signed-in requests in arrival order. The listener task adds to
            /// it under a lock.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public AmtDevice()
            {
                // An HttpListener prefix must match the scheme, host, port and trailing slash of
                // incoming requests.
                listener.Prefixes.Add("http://127.0.0.1:16992/");
                listener.Start();
                // The background task handles one request at a time until the listener closes. Its
                // Task is discarded.
                _ = Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        var context = await listener.GetContextAsync();
                        // The body is read before the sign-in check, so a rejected request is
                        // still fully consumed.
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        var authorization = context.Request.Headers["Authorization"] ?? "";
                        // A request that fails the check gets a 401 with a Digest challenge. The
                        // client must retry with an Authorization header built from realm
                        // "Digest:AMT", nonce "n1" and qop "auth".
                        if (!IsSignedIn(authorization, context.Request.HttpMethod))
                        {
                            context.Response.StatusCode = 401;
                            context.Response.AddHeader("WWW-Authenticate", "Digest realm=\"Digest:AMT\", nonce=\"n1\", qop=\"auth\"");
                        }
                        else
                        {
                            lock (Requests)
                                Requests.Add(body);
                        }
                        // Closing the response sends it, for both the 401 and the success path.
                        context.Response.Close();
                    }
                });
            }

            /// <summary>
            /// Recomputes the Digest response for qop=auth: MD5 of HA1:nonce:nc:cnonce:auth:HA2,
            /// where HA1 = MD5(user:realm:password) and HA2 = MD5(method:uri). The nonce "n1" is
            /// fixed because the challenge always sends it.
            /// </summary>
            static bool IsSignedIn(string authorization, string method)
            {
                // Reads the value after name=, with or without a quote, up to the next quote or
                // comma. A missing field gives an empty string.
                string Field(string name) => Regex.Match(authorization, name + "=\"?([^\",]*)").Groups[1].Value;
                // The hex is lower case, which is the form a Digest response carries.
                string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(text)));
                var expected = Md5($"{Md5("admin:Digest:AMT:P@ss")}:n1:{Field("nc")}:{Field("cnonce")}:auth:{Md5(method + ":" + Field("uri"))}");
                // The scheme must be Digest and the user name must match. The response must equal
                // the recomputed hash.
                return authorization.StartsWith("Digest") && Field("username") == "admin" && Field("response") == expected;
            }

            /// <summary>
            /// Closing the listener ends the IsListening loop.
            /// </summary>
            public void Dispose() => listener.Close();
        }

        /// <summary>
        /// Takes the last path segment of the SOAP Action element, so an action ending in "/Put"
        /// gives "Put". A request without one gives an empty string.
        /// </summary>
        static string Action(string request) => Regex.Match(request, "<a:Action>[^<]*/([^<]*)</a:Action>").Groups[1].Value;

        [Fact]
        public void IntelAmtResetsTheMachineToTheNetworkBoot()
        {
            using var device = new AmtDevice();
            var engine = EntryTypeTests.Engine();
            var connection = new Connection { ConnectionType = ConnectionType.IntelAMT, Host = "127.0.0.1", Intel = { Username = "admin", Password = "P@ss" } };

            // Each call sends its SOAP requests in order, and the device records the signed-in
            // ones.
            IntelAMTManager.RequestPowerStateChange(engine, connection, PowerState.ResetToPxe, "Reset to PXE");

            // A reset to PXE is expected to send four requests, in this exact order.
            Assert.Equal(["Put", "SetBootConfigRole", "ChangeBootOrder", "RequestPowerStateChange"], device.Requests.Select(Action));
            // The first request turns BIOS setup off.
            Assert.Contains("<r:BIOSSetup>false</r:BIOSSetup>", device.Requests[0]);
            // The third request chooses the PXE boot source.
            Assert.Contains("Intel(r) AMT: Force PXE Boot", device.Requests[2]);
            Assert.Contains("<r:PowerState>10</r:PowerState>", device.Requests[3]);

            device.Requests.Clear();
            // A power off still sends at least three requests. The third must not choose PXE, and
            // the last one carries a different power state.
            IntelAMTManager.RequestPowerStateChange(engine, connection, PowerState.PowerOff, "Power off");
            Assert.Contains("<r:PowerState>8</r:PowerState>", device.Requests.Last());
            Assert.DoesNotContain("Force PXE Boot", device.Requests[2]);

            device.Requests.Clear();
            // With a wrong password every request gets a 401 and nothing is recorded. The failure
            // is written to standard error, which is captured here.
            connection.Intel.Password = "wrong";
            var (error, stderr) = (new StringWriter(), Console.Error);
            Console.SetError(error);
            try
            {
                IntelAMTManager.RequestPowerStateChange(engine, connection, PowerState.PowerOn, "Power on");
            }
            finally
            {
                // Standard error is restored even if the call throws.
                Console.SetError(stderr);
            }
            Assert.Empty(device.Requests);
            Assert.Contains("401", error.ToString());    // shown to the user
        }
    

        [Fact]
        public void AnExpiredEntryIsNotOpened()
        {
            // ProcessStatus returns whether an entry may be opened.
            var service = new ConnectionStatusUIService();
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                // An entry with the default status may be opened.
                Assert.True(service.ProcessStatus(null, new Connection()));
                // The expired status blocks opening, and its status message is written to standard
                // error.
                Assert.False(service.ProcessStatus(null, new Connection { Status = ConnectionStatusUIManager.ExpiredStatus, StatusMessage = "Gone from the directory" }));
            }
            finally
            {
                Console.SetError(standardError);
            }

            // This is checked after standard error is restored, so a failure here is still
            // reported normally.
            Assert.Contains("Gone from the directory", error.ToString());
        }
    

        [Fact]
        public void AHostIsReachableWhileTheNetworkIsUp()
        {
            // For the loopback host, Reachable is expected to follow whether any network is
            // available. The callback is required but does nothing here.
            using (var observer = new NetworkReachabilityObserver("127.0.0.1", reachable => { }))
                Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), observer.Reachable);
            // An empty host is rejected with ArgumentNullException, not only null.
            Assert.Throws<ArgumentNullException>(() => new NetworkReachabilityObserver(""));
            // A null callback is rejected too.
            Assert.Throws<ArgumentNullException>(() => new NetworkReachabilityObserver("127.0.0.1", null));
        }
    }
}
