using System.Net;
using System.Net.Sockets;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // The password managers and credential servers, each answered by a server on 127.0.0.1.
    public class VaultTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string url;
        Func<HttpListenerRequest, string, (int Status, string Body)> answer;

        public VaultTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose() => listener.Close();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var (status, text) = answer(context.Request, body);
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        // A password manager's service: the form with the right password signs in, the token reads the accounts.
        void ServeVault(string loginPath, string rightPassword, string accountsPath, string accounts)
        {
            answer = (request, body) =>
                request.Url.AbsolutePath == loginPath ? (body.Contains("password=" + rightPassword) ? (200, "{\"token\":\"t1\"}") : (401, ""))
                : request.Url.AbsolutePath == accountsPath && request.Headers["Authorization"] == "Bearer t1" ? (200, accounts) : (404, "");
        }

        [Fact]
        public void ALastPassAccountIsReadFromTheVault()
        {
            Environment.SetEnvironmentVariable("LASTPASS_URL", url);
            ServeVault("/login.php", "pw", "/getaccts.php", "[{\"id\":\"7\",\"name\":\"Router\",\"username\":\"admin\",\"password\":\"r0uter\"}]");
            var service = new LastPassService();

            service.Init(null, new CredentialsConnection { UserName = "alice", Password = "wrong" });
            Assert.False(service.IsInitialized);

            var entry = new CredentialsConnection { UserName = "alice", Password = "pw", SearchString = "router" };
            Assert.Equal("r0uter", service.SelectLastPassEntry(null, entry).Password);
            Assert.True(service.TryGetItem("7", out var account));
            Assert.Equal("admin", account.Username);
            Assert.False(service.TryGetItem("8", out _));
        }

        [Fact]
        public void AZohoVaultAccountNeedsThePassPhrase()
        {
            Environment.SetEnvironmentVariable("ZOHO_VAULT_URL", url);
            ServeVault("/api/login", "pw&passphrase=phrase", "/api/secrets", "[{\"id\":\"s1\",\"name\":\"Server\",\"username\":\"root\",\"password\":\"toor\"}]");
            var service = new ZohoVaultService();

            Assert.False(service.InitializeVault(null, "bob", "pw", "other"));
            Assert.Null(service.GetAccount(null, "s1", "bob", "pw", "other"));
            Assert.Equal("toor", service.GetAccount(null, "s1", "bob", "pw", "phrase", ZohoVaultRegion.EU).Password);
            Assert.Single(service.GetAccounts());
        }

        [Fact]
        public void APMProPasswordIsReadWithALocalToken()
        {
            KeychainManager.SaveObjectToEncryptedKeychainPassword(PMProManager.KeychainServiceName, PMProManager.KeychainAccountName, new[] { new PMProToken { ID = "office", Token = "T-42" } }, null);
            answer = (request, _) => request.Headers["AUTHTOKEN"] != "T-42"
                ? (200, "{\"operation\":{\"result\":{\"status\":\"Failed\",\"message\":\"Invalid token\"}}}")
                : (200, "{\"operation\":{\"result\":{\"status\":\"Success\"},\"Details\":" + (request.Url.AbsolutePath.EndsWith("/password") ? "{\"PASSWORD\":\"pmp\"}" : "{\"ACCOUNT NAME\":\"admin\"}") + "}}");
            var service = new PMProService();
            var entry = new CredentialsConnection { Host = url, ResourceID = "1", AccountID = "2", ApiToken = "office" };

            Assert.Equal("T-42", service.ResolveLocalToken(null, "office"));
            Assert.Equal("pmp", service.GetPassword(entry));
            Assert.Equal("admin", service.GetAccountName(entry));
            entry.ApiToken = "stale";
            Assert.Null(service.GetPassword(entry));
        }

        [Fact]
        public void CyberArkGivesThePasswordToTheRightApplicationOnly()
        {
            answer = (request, _) => request.Url.AbsolutePath == "/AIMWebService/api/Accounts" && request.QueryString["AppID"] == "RDM"
                ? (200, "{\"Content\":\"c4\",\"UserName\":\"svc\",\"Address\":\"db01\"}")
                : (403, "{\"ErrorCode\":\"APPAP004E\",\"ErrorMsg\":\"Unauthorized application\"}");
            var service = new CyberArkAimService();

            var password = service.GetPassword(null, new CyberArkAimParameter { Host = url, AppID = "RDM", Safe = "Ops", Object = "db01" });
            Assert.Equal(("c4", "svc"), (password.Password, password.UserName));
            Assert.Null(service.GetPassword(null, new CyberArkAimParameter { Host = url, AppID = "Other", Safe = "Ops", Object = "db01" }));
        }

        [Fact]
        public void ATeamPassItemIsReadWithTheAuthorizedToken()
        {
            answer = (request, body) => request.Url.AbsolutePath.EndsWith("/authorize")
                ? (body.Contains("\"apikey\":\"key\"") ? (200, "{\"token\":\"t9\"}") : (401, ""))
                : (200, request.Headers["Authorization"] == "Bearer t9" && request.QueryString["id"] == "12" ? "[{\"login\":\"carol\",\"pwd\":\"tp\"}]" : "[]");
            var service = new TeamPassService();

            Assert.Equal(new[,] { { "carol", "tp" } }, service.GetItem(url, "key", "12", "carol", "pw"));
            Assert.ThrowsAny<Exception>(() => service.GetItem(url, "bad", "12", "carol", "pw"));
        }
    }
}
