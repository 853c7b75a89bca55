/*
 * Tests the image, network, system, process and web view helpers. Images are made in memory with
 * ImageSharp and checked by decoding what the helpers return. The public address lookup is
 * answered by a local HttpListener whose address is passed through RDM_PUBLIC_IP_URL. The process
 * tests copy the system sleep binary under a unique name and run it.
 */
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Net;
using System.Reflection;
using Daldevel.Utils;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Daldevel.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Encodes a solid opaque red PNG of the given size.
        /// </summary>
        static byte[] RedPng(int width, int height)
        {
            using var image = new Image<Rgba32>(width, height, new Rgba32(255, 0, 0, 255));
            using var stream = new MemoryStream();
            image.SaveAsPng(stream);
            return stream.ToArray();
        }

        [Fact]
        public void ImagesConvertBetweenBytesFormatsAndSizes()
        {
            var image = ImageUtils.GetImageFromBytes(RedPng(8, 6));

            var jpeg = Convert.FromBase64String(ImageUtils.ImageToBase64(image, ImageFormat.Jpeg));
            // A JPEG starts with its start-of-image marker FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);

            var resized = ImageUtils.ResizeImage(image, 4, 2);
            using var decoded = SixLabors.ImageSharp.Image.Load<Rgba32>(ImageUtils.ToBytes(resized, ImageFormat.Png));
            Assert.Equal((4, 2), (decoded.Width, decoded.Height));
            // The image is solid red, so a resized interior pixel must still be pure red.
            Assert.Equal(new Rgba32(255, 0, 0, 255), decoded[1, 1]);

            // A format without its own encoder falls back to BMP.
            Assert.Equal("BM"u8.ToArray(), ImageUtils.ToBytes(image, ImageFormat.Icon)[..2]);
        }

        [Fact]
        public void MissingImagesGiveNothing()
        {
            Assert.Null(ImageUtils.ImageToBase64(null, ImageFormat.Png));
            Assert.Null(ImageUtils.ResizeImage(null, 4, 4));
            // ToBytes gives an empty array for null, where the other two give null.
            Assert.Empty(ImageUtils.ToBytes(null, ImageFormat.Png));
        }

        [Fact]
        public void PublicAddressIsLookedUpOnceAnHour()
        {
            var answer = "Your address: 203.0.113.7";
            using var listener = new HttpListener();
            // A port from 18000 to 18999 taken from the process ID, so two runs on one machine
            // rarely collide; process 4321 uses 18321.
            var port = 18000 + Environment.ProcessId % 1000;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves whatever answer holds when each request arrives, so changing answer changes
            // the next response.
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var body = System.Text.Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
            // Points the lookup at the local listener.
            Environment.SetEnvironmentVariable("RDM_PUBLIC_IP_URL", $"http://127.0.0.1:{port}/");

            // With false the call only returns the remembered value, null before any lookup; the
            // default call looks up and pulls the address out of the page text.
            Assert.Null(NetworkUtils.GetPublicIPAddress(false));
            Assert.Equal("203.0.113.7", NetworkUtils.GetPublicIPAddress());

            answer = "Your address: 198.51.100.9";
            // A second call within the hour returns the remembered address even though the page
            // changed.
            Assert.Equal("203.0.113.7", NetworkUtils.GetPublicIPAddress());

            // The private timer handler is called by reflection 60 times, an hour of one-minute
            // ticks, after which a new lookup is made.
            var tick = typeof(NetworkUtils).GetMethod("PublicIPTimerTick", BindingFlags.NonPublic | BindingFlags.Static);
            for (var minute = 0; minute < 60; minute++)
            {
                tick.Invoke(null, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal("198.51.100.9", NetworkUtils.GetPublicIPAddress());

            // A page without an address is remembered as no address.
            answer = "no address here";
            for (var minute = 0; minute < 60; minute++)
            {
                tick.Invoke(null, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal(string.Empty, NetworkUtils.GetPublicIPAddress());
            // The remembered empty string is also what the no-lookup call returns, not null.
            Assert.Equal(string.Empty, NetworkUtils.GetPublicIPAddress(false));
        }

        [Fact]
        public void DomainAndDriveLetterAreReadFromNames()
        {
            // The domain is the part before the backslash; no backslash, or null, gives an empty
            // string.
            Assert.Equal("CORP", SystemUtils.GetDomainFromUserName(@"CORP\alice"));
            Assert.Equal(string.Empty, SystemUtils.GetDomainFromUserName("alice"));
            Assert.Equal(string.Empty, SystemUtils.GetDomainFromUserName(null));

            // The letter comes only from a "(x:)" group and is uppercased; a colon elsewhere, or a
            // bare "C:", gives an empty string.
            Assert.Equal("C", SystemUtils.GetDriveLetter("Local Disk (c:)"));
            Assert.Equal("D", SystemUtils.GetDriveLetter("Backup: Disk (d:)"));
            Assert.Equal(string.Empty, SystemUtils.GetDriveLetter("Backup: 2: Disk"));
            Assert.Equal(string.Empty, SystemUtils.GetDriveLetter("C:"));
        }

        [Fact]
        public void FullyQualifiedNameStartsWithTheHostName()
        {
            var fqdn = SystemUtils.GetFullyQualifiedDomainName();

            Assert.StartsWith(Dns.GetHostName(), fqdn);
            Assert.EndsWith(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName, fqdn);
        }

        [Fact]
        public void ProcessesAreFoundAndTerminatedByName()
        {
            // A name unique to this process, so the search finds only this child; process 123456
            // gives rdmtest23456.
            var name = "rdmtest" + Environment.ProcessId % 100000;
            var program = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", program, true);
            using var process = Process.Start(program, "60");
            try
            {
                Assert.False(ProcessUtils.HasExited(process));
                // A trailing ".exe" in any case is ignored when matching running processes.
                Assert.True(SystemUtils.ApplicationIsRunning(name + ".exe"));
                Assert.True(SystemUtils.TerminateProcess(name + ".EXE"));
                process.WaitForExit(10000);
                Assert.True(ProcessUtils.HasExited(process));
                Assert.False(SystemUtils.ApplicationIsRunning(name));
                // Once the process has exited, its name is neither running nor terminable.
                Assert.False(SystemUtils.TerminateProcess(name));
            }
            finally
            {
                File.Delete(program);
            }

            // A null process counts as exited.
            Assert.True(ProcessUtils.HasExited(null));
            Assert.False(ProcessUtils.HasExited(Process.GetCurrentProcess()));
            // An empty name matches no process.
            Assert.False(SystemUtils.ApplicationIsRunning(string.Empty));
        }

        [Fact]
        public async Task WebViewsCarryTheAppsUserAgent()
        {
            // Before initialisation the user agent is a Safari-style default.
            Assert.EndsWith("Version/26.1 Safari/605.1.15", WebViewUtils.UserAgent);

            await WebViewUtils.InitUserAgentAsync("2026.3");
            var webView = WebViewUtils.CreateWebView(new CoreGraphics.CGRect(0, 0, 100, 100), new WebKit.WKWebViewConfiguration());

            // After InitUserAgentAsync the app version and "(Mac)" are appended, "Safari" is gone,
            // and new web views get the same string as CustomUserAgent.
            Assert.EndsWith(" RDM/2026.3 (Mac)", WebViewUtils.UserAgent);
            Assert.DoesNotContain("Safari", WebViewUtils.UserAgent);
            Assert.Equal(WebViewUtils.UserAgent, webView.CustomUserAgent);
        }
    }
}
