/*
 * Decides whether a host answers by one of three probes, chosen by the parameter's method: a TCP
 * connection to a port, an HTTP GET whose status code is checked, or ICMP pings repeated up to the
 * packet count. GetIsOnlineResult and IsOnlineAlternateHostList build the probe parameters from an
 * entry and pass them to IsOnline, which takes its timeout from the options unless an HTTP check
 * sets its own in seconds. ResolveHostIP turns names into addresses for GetMACAddress, which looks
 * first at this machine's own cards and then at the output of the arp command. WakeUp turns the
 * entry's MAC text into bytes and sends the magic packet by UDP. Most failures are logged at debug
 * level and answered with false, null or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Whether a host is online (ping, a port, a web page), its names and addresses, and Wake-on-LAN.
    /// </summary>
    public static class PingManager
    {
        /// <summary>
        /// Where the Wake-on-LAN packet goes ("address:port"), read from RDM_WAKE_ON_LAN_ADDRESS; the broadcast address, port 9, otherwise.
        /// </summary>
        private static IPEndPoint WakeOnLanEndPoint => IPEndPoint.TryParse(Environment.GetEnvironmentVariable("RDM_WAKE_ON_LAN_ADDRESS") ?? string.Empty, out var endPoint)
            ? endPoint : new IPEndPoint(IPAddress.Broadcast, 9);

        /// <summary>
        /// This machine's first IPv4 address on a working network card (the loopback address when it has none).
        /// </summary>
        public static string LocalIP => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? IPAddress.Loopback.ToString();

        /// <summary>
        /// Any exception while building or connecting the helper counts as offline; the client is
        /// closed at once because only the success of the connection matters.
        /// </summary>
        public static bool ExecutePortScan(string host, int port, int timeout)
        {
            try
            {
                var helper = new TcpClientHelper(host, port, timeout);
                helper.Connect();
                helper.Client?.Close();
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return false;
            }
        }

        public static string GetHostName(string host, bool showErrorMessage)
        {
            try
            {
                return Dns.GetHostEntry(host).HostName;
            }
            catch (Exception e)
            {
                // On failure the caller gets an empty string, not null; the message is shown only
                // when asked for.
                if (showErrorMessage)
                    UIService.ShowErrorMessage(e.Message);

                return string.Empty;
            }
        }

        public static ConnectionIsAvailable GetIsOnlineResult(ConnectionEngine engine, Connection connection)
        {
            var parameter = connection.ToIsOnlineParameter(engine);

            // An entry without a host is reported as Unknown, so it is not shown as offline.
            if (string.IsNullOrEmpty(parameter.Host))
                return ConnectionIsAvailable.Unknown;

            return IsOnline(parameter) ? ConnectionIsAvailable.Online : ConnectionIsAvailable.Offline;
        }

        /// <summary>
        /// The network card address of a host: this machine's own card for one of its addresses, else the system's ARP cache.
        /// </summary>
        public static string GetMACAddress(string host)
        {
            var address = ResolveHostIP(host, true);

            if (address == null)
                return null;

            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // The resolved address is compared with each card's own addresses, so a host that
                // is this machine gets its MAC without asking ARP.
                if (networkInterface.GetIPProperties().UnicastAddresses.Any(a => a.Address.Equals(address)))
                {
                    var bytes = networkInterface.GetPhysicalAddress().GetAddressBytes();
                    // An empty or all-zero physical address gives no usable MAC, so the search
                    // goes on and ARP may still answer.
                    if (bytes.Any(b => b != 0))
                        return string.Join(":", bytes.Select(b => b.ToString("X2")));
                }
            }

            try
            {
                // -n asks arp for numeric output; the output is read to its end before WaitForExit
                // so that the child cannot block on a full pipe.
                var arp = Process.Start(new ProcessStartInfo("arp", "-n " + address) { RedirectStandardOutput = true, UseShellExecute = false });
                var output = arp.StandardOutput.ReadToEnd();
                arp.WaitForExit();

                var match = Regex.Match(output, "([0-9a-fA-F]{1,2}[:-]){5}[0-9a-fA-F]{1,2}");
                // Six groups of one or two hex digits, split on ':' or '-', are padded and
                // upper-cased: "0-1a-2b-3c-4d-5e" gives "00:1A:2B:3C:4D:5E".
                return match.Success ? string.Join(":", match.Value.Split(':', '-').Select(b => b.PadLeft(2, '0').ToUpperInvariant())) : null;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return null;
            }
        }

        public static bool IsOnline(IsOnlineParameter parameters)
        {
            // Milliseconds, shared by the port, HTTP and ping probes.
            var timeout = OptionManager.Options.PingTimeout;

            switch (parameters.Method)
            {
                case PingConnectionMethod.CustomPort:
                    return ExecutePortScan(parameters.Host, parameters.Port, timeout);

                case PingConnectionMethod.HTTPRequest:
                    var url = parameters.Host.Contains("://") ? parameters.Host : "http://" + parameters.Host + (parameters.Port > 0 ? ":" + parameters.Port : string.Empty);
                    // The entry's HTTP timeout is in seconds: 5 becomes 5000 ms; 0 or less falls
                    // back to the options' timeout.
                    return IsUrlOnline(url, parameters.CheckHTTPCodeTimeout > 0 ? parameters.CheckHTTPCodeTimeout * 1000 : timeout, parameters.CheckHTTPCodeCustomStatus);

                default:
                    using (var ping = new Ping())
                    {
                        // At least one ping is sent even when PacketCount is 0 or negative; the
                        // first success ends the loop.
                        for (int i = 0; i < Math.Max(1, parameters.PacketCount); i++)
                        {
                            try
                            {
                                if (ping.Send(parameters.Host, timeout).Status == IPStatus.Success)
                                    return true;
                            }
                            catch (PingException e)
                            {
                                // A send that throws is logged and the next packet is tried, so
                                // only all packets failing gives false.
                                LogManager.LogDebug(e);
                            }
                        }
                    }

                    return false;
            }
        }

        /// <summary>
        /// The first host of the list that is online by the given method, else null.
        /// </summary>
        public static string IsOnlineAlternateHostList(ConnectionEngine engine, Connection connection, IEnumerable<string> alternateHostList, PingConnectionMethod method)
        {
            var parameter = connection.ToIsOnlineParameter(engine);
            // The method is forced for every host and the same parameter object is reused, only
            // its Host changing; hosts are tried in list order.
            parameter.Method = method;

            foreach (var host in alternateHostList)
            {
                parameter.Host = host;

                if (IsOnline(parameter))
                    return host;
            }

            return null;
        }

        public static bool IsUrlOnline(string url)
        {
            return IsUrlOnline(url, OptionManager.Options.PingTimeout, null);
        }

        private static bool IsUrlOnline(string url, int timeout, string acceptedStatusCodes)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeout) };
                // The request is waited for synchronously, blocking the calling thread up to the
                // timeout.
                using var response = client.GetAsync(url).GetAwaiter().GetResult();

                // Without a list of codes, any 2xx status means online.
                if (string.IsNullOrWhiteSpace(acceptedStatusCodes))
                    return response.IsSuccessStatusCode;

                // The list is compared as text after trimming: "200, 401" accepts 200 or 401 only.
                return acceptedStatusCodes.Split(',').Any(code => code.Trim() == ((int)response.StatusCode).ToString());
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return false;
            }
        }

        public static bool IsValidIP(string fromIp)
        {
            return IPAddress.TryParse(fromIp, out _);
        }

        /// <summary>
        /// The address of a host (an IPv4 one first when asked); null when the name does not resolve.
        /// </summary>
        public static IPAddress ResolveHostIP(string host, bool preferIPv4)
        {
            // A literal address is returned as it is, with no DNS lookup.
            if (IPAddress.TryParse(host, out var address))
                return address;

            try
            {
                var addresses = Dns.GetHostAddresses(host);
                // When no IPv4 address exists, or none is preferred, the first address in DNS
                // order is taken.
                return (preferIPv4 ? addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) : null) ?? addresses.FirstOrDefault();
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return null;
            }
        }

        /// <summary>
        /// Sends the Wake-on-LAN magic packet (six 0xFF bytes, then the MAC address sixteen times) for the entry's MAC address.
        /// </summary>
        public static bool WakeUp(Connection connection)
        {
            // Separators are removed before checking: "00:1A-2B.3C 4D5E" leaves twelve hex digits.
            var hex = Regex.Replace(connection.MetaInformation.MAC ?? string.Empty, "[:\\-. ]", string.Empty);

            if (!Regex.IsMatch(hex, "^[0-9a-fA-F]{12}$"))
                return false;

            var mac = Convert.FromHexString(hex);
            // 6 bytes of 0xFF plus 16 × 6 MAC bytes make a 102-byte packet.
            var packet = Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(b => b)).ToArray();

            try
            {
                using var client = new UdpClient { EnableBroadcast = true };
                // The end point is read again from the environment on each call.
                client.Send(packet, packet.Length, WakeOnLanEndPoint);
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return false;
            }
        }
    }
}
