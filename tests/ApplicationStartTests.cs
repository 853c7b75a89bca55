/*
 * Drives ApplicationManager inside the test process: the two start phases, trust of server
 * certificates, the accessibility check, the idle disconnect of a data source and the forced exit.
 * Tests that need ticks add OnApplicationTick to Application.Tick and call Application.Run, then
 * poll with SpinWait because the handlers act only at ticks; prompts take their answers from
 * UIService. Shared state such as the current engine, the lock, tick handlers and prompt answers
 * is put back in finally blocks so later tests start from it unchanged.
 */
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using Application = Daldevel.RemoteDesktopManager.Services.Application;

namespace Daldevel.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these share the app's static state
    /// without overlapping.
    /// </summary>
    [Collection("App state")]
    public class ApplicationStartTests : DataFolderTests
    {
        /// <summary>
        /// Dark maps to DarkAqua, Light to Aqua, and System sets no appearance; only the Dark case
        /// sets an application password.
        /// </summary>
        [Theory]
        [InlineData("Dark", NSAppearance.NameDarkAqua, true)]
        [InlineData("Light", NSAppearance.NameAqua, false)]
        [InlineData("System", null, false)]
        public void TheStartPhasesTakeTheAppearanceOfTheOptionsAndLockAnApplicationWithAPassword(string theme, string appearance, bool password)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileManager.CurrentOptionFileName));
            // The options are written as XML to the file that phase one reads.
            File.WriteAllText(FileManager.CurrentOptionFileName, $"<Option AllowMultiInstance=\"true\"><CommonUITheme>{theme}</CommonUITheme></Option>");

            // With no arguments phase one must give null.
            Assert.Null(ApplicationManager.InitializePhaseOne(Array.Empty<string>()));
            // Any logon left by another test is cleared first, since phase two locks the app when
            // a logon exists.
            LockManager.ClearApplicationLogon();
            if (password)
                LockManager.SaveApplicationLogon("s3cret");
            try
            {
                ApplicationManager.InitializePhaseTwo(Array.Empty<string>());

                Assert.Equal(appearance, NSApplication.SharedApplication.Appearance?.Name);
                Assert.Equal(password, LockManager.IsLocked);
                Assert.True(UIService.MainFormReady);
                // Phase two wrote its start to the debug log.
                Assert.Contains("starting", File.ReadAllText(FileManager.LogDebugFileName));
            }
            finally
            {
                // Reset so later tests start unlocked with no password.
                LockManager.ClearApplicationLogon();
                LockManager.IsLocked = false;
            }
        }

        [Fact]
        public async Task TheApplicationsConnectionsReachAServerOnceItsCertificateIsTrusted()
        {
            using var key = RSA.Create(2048);
            using var created = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // Exporting to PFX and loading it back gives a certificate object holding its private
            // key, which the server side of SslStream needs.
            using var certificate = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
            // Port 0 lets the system choose a free port, read back for the URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Task.Run(async () =>
            {
                // The server takes connections until the listener stops; a handshake that the
                // client aborts over an untrusted certificate throws, is caught, and the loop
                // takes the next connection.
                while (true)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    using var tls = new SslStream(client.GetStream());
                    try
                    {
                        await tls.AuthenticateAsServerAsync(certificate);
                        // One read takes the request, whose content is not used; the reply is
                        // always the same.
                        await tls.ReadAsync(new byte[4096]);
                        await tls.WriteAsync("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nhello"u8.ToArray());
                    }
                    catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException)
                    {
                    }
                }
            });
            var url = $"https://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            Application.Tick += ApplicationManager.OnApplicationTick;     // as the app's start joins it
            Application.Run();
            UIService.PromptAnswer = System.Windows.Forms.DialogResult.OK;     // trusted for this run
            try
            {
                // The first request fails since the certificate is not trusted yet; the refusal
                // queues the question for a later tick.
                await Assert.ThrowsAsync<HttpRequestException>(() => HttpUtils.CreateHttpClient().GetStringAsync(url));

                Assert.True(SpinWait.SpinUntil(() => ApplicationManager.IsCertificateTrusted("127.0.0.1", certificate.Thumbprint), 5000));   // asked at a tick
                // The second request passes validation because the answer OK kept the thumbprint
                // for the host.
                Assert.Equal("hello", await HttpUtils.CreateHttpClient().GetStringAsync(url));
            }
            finally
            {
                Application.Tick -= ApplicationManager.OnApplicationTick;
                UIService.PromptAnswer = null;
                // Shutdown comes after the tick handler is removed.
                Application.Shutdown();
                listener.Stop();
            }
        }

        [Fact]
        public void AnUntrustedCertificateIsAskedAboutOnceAndATrustedOneIsKeptForItsHost()
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=server.test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            using var chain = new X509Chain();
            // Validation takes the host from the request message passed as sender.
            object Sender(string host) => new HttpRequestMessage(HttpMethod.Get, $"https://{host}/");
            const SslPolicyErrors untrusted = SslPolicyErrors.RemoteCertificateChainErrors;

            // With no policy errors the certificate is accepted without a question.
            Assert.True(ApplicationManager.ValidateCertificate(Sender("127.0.0.1"), certificate, chain, SslPolicyErrors.None));
            // A chain error refuses it and queues a question.
            Assert.False(ApplicationManager.ValidateCertificate(Sender("127.0.0.1"), certificate, chain, untrusted));
            Assert.True(UIService.WillPromptForCertificate);

            ApplicationManager.OnApplicationHeartbeat(null, EventArgs.Empty);     // the prompt's default button refuses it
            Assert.False(UIService.WillPromptForCertificate);
            // The refusal is remembered for that host and certificate, so no second question is
            // queued.
            Assert.False(ApplicationManager.ValidateCertificate(Sender("127.0.0.1"), certificate, chain, untrusted));
            Assert.False(UIService.WillPromptForCertificate);                   // refused again without asking

            // Known certificates are kept by host name with their thumbprint.
            OptionManager.OptionSensitive.ApplicationKnownCertificatesWithHostname["localhost"] = certificate.Thumbprint;
            // "LOCALHOST" finds the "localhost" entry, as System.Uri gives host names in lower
            // case.
            Assert.True(ApplicationManager.ValidateCertificate(Sender("LOCALHOST"), certificate, chain, untrusted));
            // With prompt: false an unknown host is refused without queueing a question.
            Assert.False(ApplicationManager.ValidateCertificate(Sender("127.0.0.2"), certificate, chain, untrusted, prompt: false));
            // A refusal logged a diagnostic naming the certificate's subject.
            Assert.Contains("CERTIFICATE  DIAGNOSTIC FOR server.test", File.ReadAllText(FileManager.LogDebugFileName));
        }

        [Fact]
        public void TheAccessibilityCheckAsksForAccessUntilItIsGranted()
        {
            // Untrusted first: the check reports no access; once trusted it reports access.
            Stubs.ApplicationServices.ProcessTrusted = false;
            Assert.False(ApplicationManager.CheckAssistiveAccessEnabled());
            Stubs.ApplicationServices.ProcessTrusted = true;
            try
            {
                Assert.True(ApplicationManager.CheckAssistiveAccessEnabled());
            }
            finally
            {
                // Put back for later tests.
                Stubs.ApplicationServices.ProcessTrusted = false;
            }
        }

        [Fact]
        public void TheApplicationsTicksDisconnectADataSourceIdlePastItsTimeOutAndReconnectItOnInput()
        {
            var dataSource = new XmlConnectionDataSource { Name = "Local", IsLogged = true };
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = dataSource };
            (engine.DataSourceSettings.AutoLockTimeOut, engine.DataSourceSettings.AutoLockAutomaticallyReconnectOnActivity) = (5, DefaultBoolean.True);
            // A time-out of 5 with the last input six minutes back puts the data source past it,
            // so a tick logs it off; reconnecting on activity is on.
            EngineCurrencyManager.CurrentEngine = engine;
            CoreGraphics.CGEventSource.LastInputEvent = DateTime.Now.AddMinutes(-6);
            Application.Tick += ApplicationManager.OnApplicationTick;     // as the app's start joins it
            try
            {
                Application.Run();
                // The ticks run apart from the test, hence the polls of up to five seconds.
                Assert.True(SpinWait.SpinUntil(() => !dataSource.IsLogged, 5000));
                Assert.Equal(AutoDisconnectState.Idle, LockManager.AutoDisconnectState);

                CoreGraphics.CGEventSource.LastInputEvent = DateTime.Now;   // the user is back
                Assert.True(SpinWait.SpinUntil(() => dataSource.IsLogged, 5000));
                // New input brings the data source back, logged on, and the state leaves Idle.
                Assert.Equal(AutoDisconnectState.None, LockManager.AutoDisconnectState);
            }
            finally
            {
                Application.Tick -= ApplicationManager.OnApplicationTick;
                Application.Shutdown();
                EngineCurrencyManager.CurrentEngine = null;
            }
        }

        [Fact]
        public void ExitingLogsTheDataSourceOffAndShutsTheApplicationDown()
        {
            var dataSource = new XmlConnectionDataSource { Name = "Local", IsLogged = true };
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = dataSource };
            // AutoLockOnClose makes the exit log the data source off.
            engine.DataSourceSettings.AutoLockOnClose = DefaultBoolean.True;
            EngineCurrencyManager.CurrentEngine = engine;
            var requests = 0;
            // The handler counts requests and allows each one, since ++requests > 0 is always
            // true.
            Application.ShutdownRequestHandler handler = () => ++requests > 0;
            Application.ShutdownRequested += handler;
            try
            {
                // Initialise and Run come before ForceExit so there is a running application to
                // shut down.
                Application.Initialise();
                Application.Run();

                // ForceExit returns true, having logged the data source off and asked for shutdown
                // exactly once.
                Assert.True(ApplicationManager.ForceExit(engine));

                Assert.False(dataSource.IsLogged);
                Assert.Equal(1, requests);
            }
            finally
            {
                Application.ShutdownRequested -= handler;
                EngineCurrencyManager.CurrentEngine = null;
            }
        }
    }
}
