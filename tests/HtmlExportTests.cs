using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using static Daldevel.Tests.EntryTypeTests;

namespace Daldevel.Tests
{
    // 006 HTML export: the entries' overview, the sealed entry's page, a list's report, the clipboard diagnostic.
    [Collection("App state")]
    public class HtmlExportTests : DataFolderTests
    {
        private static (Connection, Connection) Entries()
        {
            // The description holds markup and the keywords a quoted phrase, to check escaping and
            // splitting. The hidden custom field must be concealed like the password.
            var rdp = new Connection { ConnectionType = ConnectionType.RDP, Name = "web01", Host = "10.0.0.1", HostUserName = "alice", HostPassword = "s3cret", Description = "front <server>" };
            rdp.MetaInformation.Keywords = "prod \"east coast\"";
            rdp.MetaInformation.CustomField1Title = "PIN";
            rdp.MetaInformation.CustomField1Hidden = true;
            rdp.MetaInformation.SetCustomField1ValueOrSensitive("4321");
            var web = new Connection { ConnectionType = ConnectionType.DataEntry, Name = "Webmail" };
            web.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.Web });
            web.DataEntry.Url = "https://mail.test";
            web.DataEntry.WebUserName = "bob";
            web.DataEntry.WebPassword = "hunter2";
            return (rdp, web);
        }

        [Fact]
        public void EntriesAreExportedToAnHtmlOverview()
        {
            var (rdp, web) = Entries();
            ServiceContainer.Register(typeof(IHtmlExportService), new HtmlExportService());    // as the app's start does
            string file = Path.Combine(folder, "My entries.html");
            // The page title is the file name without its extension.
            new ImportExportService().ExportConnectionToHtmlFile(Engine(rdp, web), [rdp, web], file, null, false);
            string html = File.ReadAllText(file);

            // Concealed values sit in data-value attributes. Markup in a description is escaped,
            // and a quoted keyword stays one keyword.
            foreach (string text in new[] { "<title>My entries</title>", "web01", "10.0.0.1", "alice", "data-value=\"s3cret\"", "front &lt;server&gt;", ">prod<", ">east coast<", "PIN", "data-value=\"4321\"", "Webmail", "https://mail.test", "bob", "data-value=\"hunter2\"", "stylesheet" })
                Assert.Contains(text, html);
        }
        [Fact]
        public void ConcealedValuesStayInTheAppOrAreEncryptedUnderThePagesPassword()
        {
            var (rdp, _) = Entries();
            var engine = Engine(rdp);
            // Context mode leaves secrets out entirely, while plain fields such as the user name
            // stay.
            string context = HtmlExportManager.Export(engine, [rdp], "web01", new HtmlExportParameters { Mode = HtmlExportMode.Context });
            Assert.DoesNotContain("s3cret", context);
            Assert.DoesNotContain("4321", context);
            Assert.Contains("alice", context);

            string html = HtmlExportManager.Export(engine, [rdp], "web01", new HtmlExportParameters { Password = "pw" });
            Assert.DoesNotContain("s3cret", html);
            Assert.Contains("Please enter the password", html);
            string encrypted = System.Text.RegularExpressions.Regex.Match(html, "concealed encrypted\" data-value=\"([^\"]+)\"").Groups[1].Value;
            // Layout: 16-byte salt, 12-byte nonce, ciphertext, 16-byte tag, so the plain text is
            // 44 bytes shorter. For "s3cret", 6 + 44 = 50 bytes, or 68 Base64 characters.
            byte[] data = Convert.FromBase64String(encrypted), plain = new byte[data.Length - 44];
            // The key is PBKDF2 with SHA-256, 100,000 iterations and 32 bytes. Decrypt throws if
            // the tag does not match, so a wrong layout fails here.
            using (var aes = new System.Security.Cryptography.AesGcm(System.Security.Cryptography.Rfc2898DeriveBytes.Pbkdf2("pw", data[..16], 100000, System.Security.Cryptography.HashAlgorithmName.SHA256, 32), 16))
                aes.Decrypt(data[16..28], data[28..^16], data[^16..], plain);
            Assert.Equal("s3cret", Encoding.UTF8.GetString(plain));
        }

        [Fact]
        public void APrivilegedAccountWarnsWhenOutOfSyncOrCheckedOut()
        {
            var account = new Connection { ConnectionType = ConnectionType.PAMAccount, Name = "sa" };
            account.PAM.ProviderName = "SQL01";
            account.PAM.SyncStatus = PamSyncStatus.OutOfSync;
            account.PAM.Checkouts = [new PamCheckout { UserName = "carol", Status = PamCheckoutStatus.Allowed }];
            string html = HtmlExportManager.Export(Engine(account), [account], "sa", new HtmlExportParameters());

            // Out of sync gives a warning, while an allowed checkout gives an info notice naming
            // the user.
            foreach (string text in new[] { "warning Warning", "Out of sync", "warning Info", "Checked out by carol", "SQL01" })
                Assert.Contains(text, html);
        }

        [Fact]
        public void ASealedEntrysPageHidesItsFields()
        {
            var (rdp, _) = Entries();
            var engine = Engine(rdp);
            string html = HtmlExportManager.Sealed(engine, rdp, new HtmlExportParameters());

            Assert.Contains("This is a sealed entry", html);
            Assert.Contains("Unseal entry", html);
            Assert.Contains("SealedChest.png", html);
            // No field of the entry, not even its name, may appear on the sealed page.
            foreach (string field in new[] { "web01", "10.0.0.1", "alice", "s3cret", "4321" })
                Assert.DoesNotContain(field, html);

            engine.IsOffline = true;
            // Offline, the unseal button is replaced by a message.
            html = HtmlExportManager.Sealed(engine, rdp, new HtmlExportParameters());
            Assert.Contains("Sealed entries cannot be accessed in offline mode", html);
            Assert.DoesNotContain("Unseal entry", html);
        }

        [Fact]
        public void AListIsExportedToAnHtmlReport()
        {
            var model = new DataGridViewTemplateModel { Title = "Sessions", Headers = ["Name", "Host"], Rows = [["web01", "10.0.0.1"], ["db<1>", "10.0.0.2"]] };
            // Cells are HTML-escaped like the rest of the page.
            string html = new HtmlExportService().ExportDataGridView(Engine(), model);

            foreach (string text in new[] { "<title>Sessions</title>", "<th>Host</th>", "<td>web01</td>", "<td>db&lt;1&gt;</td>", "<style" })
                Assert.Contains(text, html);
        }

        [Fact]
        public void TheClipboardDiagnosticReportListsTheSettingsAndProcesses()
        {
            // A culture other than the default one shows whether the report changes or depends on
            // the thread's culture; it must be left as it was.
            var culture = Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            var process = new ClipboardRequesterInformation { Id = 42, Name = "notes", CommandLine = "/usr/bin/notes", Requester = true };
            // A negative delay means disabled and is shown as its absolute value, "Disabled (5)".
            // A delay entry without process names shows "*" in both columns.
            byte[] report = HtmlExportManager.CreateClipboardDiagnosticReport(-5, ClipboardCopyMethod.Native, CredentialCopyOptionMode.CopyUsernameThenCopyPassword, [process], [],
                [new ClipboardBlacklistConfiguration { Description = "spy", ProcessName = "spyd" }], [new ClipboardDelayConfiguration { Description = "slow", DelayInMilliseconds = 250 }]);
            string html = Encoding.UTF8.GetString(report);

            foreach (string text in new[] { "Clear clipboard delay", "Disabled (5)", "<td>slow</td><td>*</td><td>*</td><td>250</td>", "<td>spy</td><td>spyd</td>", "<td>42</td><td>notes</td>", "<td>True</td>" })
                Assert.Contains(text, html);
            Assert.Same(culture, Thread.CurrentThread.CurrentCulture);
        }
    }
}
