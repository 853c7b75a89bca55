/*
 * Caches the public IPv4 address in a static field and clears the cache on a timer. The static
 * constructor starts a one-minute timer; every 60th tick resets the cache to null, so a fallback
 * call downloads afresh about hourly.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Daldevel.Utils
{
    public static class NetworkUtils
    {
        private static string publicIP;

        static NetworkUtils()
        {
            var publicIPTimer = new System.Timers.Timer { Interval = 60000 }; // 1 minute;
            publicIPTimer.Elapsed += PublicIPTimerTick;
            publicIPTimer.Start();
        }

        private static int publicIPTimerCount { get; set; }

        public static string GetPublicIPAddress(bool fallback = true)
        {
            // An empty string cached by a failed lookup is also returned here until the timer
            // clears it.
            if (publicIP != null) {
                return publicIP;
            }

            if (!fallback) {
                return null;
            }

            try {
                var url = Environment.GetEnvironmentVariable("RDM_PUBLIC_IP_URL") ?? "https://ip-lookup.example/GetPublicIp.ashx";
                var client = new WebClient();
                var htmlCode = client.DownloadString(url);
                var reg = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
                // The first dotted-quad match is taken; no match throws, and the catch caches an
                // empty result.
                var ipAddress = reg.Matches(htmlCode)[0].ToString();
                publicIP = ipAddress;
                return ipAddress;
            } catch (Exception) {
                publicIP = String.Empty;
                return String.Empty;
            }
        }

        private static void PublicIPTimerTick(object sender, EventArgs e)
        {
            publicIPTimerCount++;

            if (publicIPTimerCount < 60) {
                return;
            }

            publicIPTimerCount = 0;
            publicIP = null;
        }
    }
}
