using System.Net;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;
using WebKit;

namespace Daldevel.Tests
{
    // Web entries (006): opened in a browser, their login pages filled in and discovered, files read from and saved to the web.
    [Collection("App state")]
    public class WebBrowserTests : DataFolderTests
    {
        const string LoginPage = "<html><body><form id='login' action='/signin' method='post'><input type='hidden' name='csrf' value='t0k'>"
            + "<input type='text' id='user' name='user'><input type='password' name='pass'><input type='submit' id='go' value='Sign in'></form></body></html>";

        static WebView Load(string url)
        {
            var webView = new WebView(new CoreGraphics.CGRect(), null, null);
            webView.MainFrame.LoadRequest(new NSUrlRequest(new NSUrl(url)));
            return webView;
        }

        static Connection WebEntry(string url) => new Connection
        {
            ConnectionType = ConnectionType.WebBrowser,
            Web = { Url = url, UserName = "alice", Password = "s3cret", UserNameControlId = "user", PasswordControlId = "pass", FormId = "login", SubmitControlId = "go", AutoSubmit = true },
        };

        [Fact]
        public void AWebEntryOpensInTheChosenBrowserWithItsBasicAuthentication()
        {
            var macOS = Directory.CreateDirectory(Path.Combine(folder, "Firefox.app", "Contents", "MacOS")).FullName;
            File.WriteAllText(Path.Combine(folder, "Firefox.app", "Contents", "Info.plist"),
                "<plist><dict><key>CFBundleExecutable</key><string>firefox</string></dict></plist>");
            File.WriteAllText(Path.Combine(macOS, "firefox"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args\"\n");
            File.SetUnixFileMode(Path.Combine(macOS, "firefox"), (UnixFileMode)0b111_101_101);
            AppKit.NSWorkspace.SharedWorkspace.ApplicationDirectories.Add(folder);
            var entry = WebEntry("http://127.0.0.1:8080/app?x=1");
            entry.Web.UseBasicAuthentication = true;
            entry.Web.Domain = "CORP";

            var result = new WebBrowserService().OpenBrowser(entry, entry.Web, entry.WebBrowserUrl, WebBrowserApplication.Firefox, OpenConnectionMode.Normal);
            result.Process.WaitForExit();
            Assert.Equal("http://CORP%5Calice:s3cret@127.0.0.1:8080/app?x=1\n", File.ReadAllText(Path.Combine(macOS, "args")));
            Assert.Equal((ConnectionType.WebBrowser, entry), (result.ConnectionType, result.Connection));

            // a browser that is not installed opens nothing
            Assert.Null(new WebBrowserService().OpenBrowser(entry, entry.Web, entry.WebBrowserUrl, WebBrowserApplication.Opera, OpenConnectionMode.Normal));
        }

        [Fact]
        public void BasicAuthenticationGoesInTheUrlEncodedWhenAskedOrWithADomain()
        {
            var service = new WebBrowserService();
            Assert.Equal("https://alice:p@ss@host/a", service.InsertBasicAuthentication("https://host/a", "alice", null, "p@ss", false));
            Assert.Equal("https://alice:p%40ss@host:8443/a", service.InsertBasicAuthentication("https://host:8443/a", "alice", null, "p@ss", true));
            Assert.Equal("https://host/a", service.InsertBasicAuthentication("https://host/a", "alice", null, "", true));
            Assert.Equal("not a url", service.InsertBasicAuthentication("not a url", "alice", null, "p", true));
        }

        [Fact]
        public void AWebEntryGoesThroughTheProxyOfItsVPNSession()
        {
            var vpn = new Connection { VPN = { Application = VPNApplication.Daldevel_VPN }, ProxyTunnel = { ProxyHost = "127.0.0.1", ProxyPort = 1080, Username = "u", Password = "p", ProxyType = ProxyTunnelType.Socks5 } };
            var entry = WebEntry("http://127.0.0.1/");
            entry.ConnectionType = ConnectionType.Device_WebURL;
            new WebBrowserService().InjectProxy(EntryTypeTests.Engine(vpn, entry), entry, vpn.ID.ToString());
            Assert.Equal(("127.0.0.1", 1080, "u", "p", ChromeProxyType.Proxy_SOCKS5, CredentialSourceMode.PropertyEntry),
                (entry.Web.ProxyUrl, entry.Web.ProxyPort, entry.Web.ProxyUsername, entry.Web.ProxyPassword, entry.Web.ChromeProxyType, entry.Web.ProxyCredentialSource));

            // only a web entry, and only through a VPN session of that kind
            vpn.VPN.Application = VPNApplication.ExistingSession;
            var other = WebEntry("http://127.0.0.1/");
            new WebBrowserService().InjectProxy(EntryTypeTests.Engine(vpn, other), other, vpn.ID.ToString());
            Assert.Null(other.Web.ProxyUrl);
        }

        [Fact]
        public async Task TheLoginFormOfALegacyWebViewIsFilledAndSubmitted()
        {
            string posted = null;
            using var server = new LocalServer((request, body) =>
            {
                if (request.HttpMethod == "POST")
                    posted = body;
                return (200, request.HttpMethod == "POST" ? "<html><body>Welcome</body></html>" : LoginPage);
            });
            var entry = WebEntry(server.Url + "/login");
            var webView = Load(entry.WebBrowserUrl);

            Assert.Equal((true, true), await WebBrowserManager.FillAutoLoginAsync(new ManagedWebView(webView), entry.Web, entry, false));
            Assert.Equal("csrf=t0k&user=alice&pass=s3cret", posted);

            // already submitted once: the fields are filled and left there
            webView = Load(entry.WebBrowserUrl);
            Assert.Equal((true, false), await WebBrowserManager.FillAutoLoginAsync(new ManagedWebView(webView), entry.Web, entry, true));
            var inputs = webView.MainFrame.GetAllElements<DomHtmlInputElement>().ToArray();
            Assert.Equal(new[] { "t0k", "alice", "s3cret", "Sign in" }, inputs.Select(i => i.Value));
            Assert.Contains("background-color:#ADD8E6", inputs[1].GetAttribute("style"));
        }

        [Fact]
        public void ALegacyLoginFormIsFilledByPositionOrNotWhereTheFormIsAnother()
        {
            using var server = new LocalServer((request, body) => (200, LoginPage));
            var frame = Load(server.Url).MainFrame;
            Assert.True(WebBrowserManager.SetElementValue(frame, "[USERNAME]", "bob", "", "text"));
            Assert.True(WebBrowserManager.SetElementValue(frame, "[PASSWORD]", "pw", "", "password"));
            Assert.False(WebBrowserManager.SetElementValue(frame, "user", "eve", "other", "text"));
            Assert.Equal(new[] { "bob", "pw" }, frame.GetAllElements<DomHtmlInputElement>().Skip(1).Take(2).Select(i => i.Value));
            Assert.True(WebBrowserManager.HtmlInputExists("PASS", frame));
        }

        [Fact]
        public async Task AModernWebViewIsGivenTheScriptsThatFillTheForm()
        {
            var entry = WebEntry("http://127.0.0.1/login");
            entry.Web.Password = "a\"b";
            (entry.OTP.Key, entry.Web.OTPControlId, entry.Web.OTPCodeSize, entry.Web.OTPHashAlgorithm) = ("JBSWY3DPEHPK3PXP", "otp", OTPCodeSize.Eight, OTPHashAlgorithm.SHA256);
            var webView = Daldevel.Utils.WebViewUtils.CreateWebView(new CoreGraphics.CGRect(), new WKWebViewConfiguration());

            // the stand-in runs no script: nothing reports a field set, so nothing is submitted
            Assert.Equal((false, false), await WebBrowserManager.FillAutoLoginAsync(new ManagedWebView(webView), entry.Web, entry, false));
            Assert.Equal(5, webView.EvaluatedScripts.Count);
            Assert.StartsWith("var fieldToFill = document.forms[\"login\"][\"user\"]; if (fieldToFill) { fieldToFill.value = \"alice\";", webView.EvaluatedScripts[0]);
            Assert.StartsWith("var fieldToFill = document.forms[\"login\"][\"pass\"]; if (fieldToFill) { fieldToFill.value = \"a\\\"b\";", webView.EvaluatedScripts[3]);
            // the one-time password has the entry's eight digits and hash
            var code = System.Text.RegularExpressions.Regex.Match(webView.EvaluatedScripts[4], "\\[\"otp\"\\]; if \\(fieldToFill\\) \\{ fieldToFill.value = \"(\\d+)\"").Groups[1].Value;
            Assert.True(new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes("JBSWY3DPEHPK3PXP"), 30, OtpNet.OtpHashMode.Sha256, 8).VerifyTotp(code, out _, new OtpNet.VerificationWindow(previous: 1)));
        }

        [Fact]
        public void TheLoginFieldsOfAPageAreDiscovered()
        {
            using var server = new LocalServer((request, body) => (200, LoginPage));
            var entry = WebEntry(server.Url);
            var status = new BatchActionResult();

            var found = HtmlDiscoverHelper.Discover(Load(server.Url).MainFrame, entry, status);
            Assert.Equal((true, "login", "user", "pass", "go"), (found.Discovered, found.FormId, found.UserNameControlId, found.PasswordControlId, found.SubmitControlId));
            Assert.Equal(BatchActionResultStatus.Success, status.Status);
        }

        [Fact]
        public void AFormInAFrameIsDiscoveredAndAPageWithoutFormIsAnError()
        {
            using var server = new LocalServer((request, body) => (200, request.RawUrl switch
            {
                "/frame" => LoginPage,
                "/framed" => "<html><body><p>Sign in below</p><iframe src='/frame'></iframe></body></html>",
                _ => "<html><body><p>Nothing to sign in to</p></body></html>",
            }));
            var entry = WebEntry(server.Url);
            Assert.Equal("user", HtmlDiscoverHelper.Discover(Load(server.Url + "/framed").MainFrame, entry).UserNameControlId);

            var status = new BatchActionResult();
            Assert.False(HtmlDiscoverHelper.Discover(Load(server.Url + "/none").MainFrame, entry, status).Discovered);
            Assert.Equal((BatchActionResultStatus.Error, "Could not find the controls"), (status.Status, status.Message));

            // a page that did not come from a site has no document to look in
            var webView = new WebView(new CoreGraphics.CGRect(), null, null);
            webView.MainFrame.LoadHtmlString(LoginPage, null);
            Assert.False(HtmlDiscoverHelper.Discover(webView.MainFrame, entry, status).Discovered);
            Assert.Equal("Could not load the HTML document", status.Message);
        }

        [Fact]
        public void AWebFileIsReadOnlyWhenModifiedAndTextIsSavedToTheWeb()
        {
            var modified = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            string saved = null;
            using var server = new LocalServer((request, body) =>
            {
                if (request.HttpMethod == "PUT")
                    saved = request.Headers["x-ms-blob-type"] + ":" + body;
                return request.Headers["If-Modified-Since"] != null && DateTime.Parse(request.Headers["If-Modified-Since"]).ToUniversalTime() >= modified ? (304, "") : (200, "<entries/>");
            }, (request, response) => response.Headers.Add("Last-Modified", modified.ToString("R")));
            var service = new WebBrowserService();

            var response = service.ReadBytesFromWebIfModifiedSince(server.Url + "/data.xml", DateTime.MinValue);
            Assert.Equal((HttpStatusCode.OK, "<entries/>", modified), (response.StatusCode, System.Text.Encoding.UTF8.GetString(response.ByteArray), response.LastModified.ToUniversalTime()));
            response = service.ReadBytesFromWebIfModifiedSince(server.Url + "/data.xml", modified);
            Assert.Equal((HttpStatusCode.NotModified, null), (response.StatusCode, response.ByteArray));
            Assert.Equal("<entries/>", WebBrowserManager.ReadFileContentFromWeb(server.Url + "/data.xml"));

            service.SaveFileStreamToWeb(server.Url + "/data.xml", "<entries><entry/></entries>");
            Assert.Equal("BlockBlob:<entries><entry/></entries>", saved);
        }

        [Fact]
        public void TheCookiesThatAPageSetAreGivenToTheAppsOwnRequests()
        {
            using var server = new LocalServer((request, body) => (200, "<html><body></body></html>"),
                (request, response) => response.Headers.Add("Set-Cookie", "session=abc123; Path=/"));
            Load(server.Url + "/login");

            var cookies = new CookiesService().GetCookieContainer(server.Url + "/api").GetCookies(new Uri(server.Url + "/api"));
            Assert.Equal("abc123", cookies["session"]?.Value);
        }

        [Fact]
        public void AWebDataEntryIsConvertedToAWebBrowserEntryAndSaved()
        {
            var web = new Connection { ConnectionType = ConnectionType.Web, Name = "Mail" };
            web.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo(DataEntryConnectionType.WebBrowser, null));
            web.DataEntry.Url = "https://mail.test/";
            web.DataEntry.EquivalentUrlItemsList.Add(new EquivalentUrlItem { Url = "https://webmail.test/" });
            (web.DataEntry.WebUserName, web.DataEntry.WebPassword, web.DataEntry.WebUsernameHtmlElementName, web.DataEntry.WebOTPKey) = ("alice", "s3cret", "user", "JBSWY3DP");
            var engine = EntryTypeTests.Engine(web);
            engine.DataSource = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") };
            var action = new BatchActionConvertWebToWebBrowser { Engine = engine };

            Assert.True(action.CanExecute(web, new BatchActionParameter()));
            var result = action.Execute(web, new BatchActionParameter());
            Assert.Equal((web.ID, BatchActionResultStatus.Success), (result.ConnectionId, result.Status));
            var saved = Assert.Single(((XmlConnectionDataSource)engine.DataSource).LoadConnections());
            Assert.Equal((ConnectionType.WebBrowser, "https://mail.test/", "https://webmail.test/", "alice", "s3cret", "user", "JBSWY3DP", WebBrowserExtensionMode.DoNotUseExtension),
                (saved.ConnectionType, saved.WebBrowserUrl, saved.Web.EquivalentUrlItemsList.Single().Url, saved.Web.UserName, saved.Web.Password, saved.Web.UserNameControlId, saved.Web.OTPKey, saved.Web.WebBrowserExtensionMode));
            Assert.Empty(saved.DataEntry.ConnectionTypeInfos);

            // a web-browser entry is not converted again, nor an entry of a data source whose rights are its own
            Assert.False(action.CanExecute(web, new BatchActionParameter()));
            var other = new Connection { ConnectionType = ConnectionType.Web };
            other.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo(DataEntryConnectionType.WebBrowser, null));
            engine.DataSource.Security.IsSupported = true;
            Assert.False(action.CanExecute(other, new BatchActionParameter()));
        }
    }
}
