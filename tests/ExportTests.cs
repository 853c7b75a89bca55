/*
 * Exercises conversion and exchange of entries: RTF to plain text, extracting a file from a XAR
 * package, RDP, RDM, CSV, XML and ZIP exports and imports, data source settings files, report
 * lookup and rendering, and documents fetched over HTTP. Most tests build a fresh engine with the
 * statically imported EntryTypeTests.Engine and compare the written files with exact text. The
 * report tests instead load options and open the default data source, then read the page the
 * workspace was asked to open. Files are written under folder, from the base class.
 */
using System.Diagnostics;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using static Daldevel.Tests.EntryTypeTests;

namespace Daldevel.Tests
{
    // 006 exports: RTF, XAR archives, reports, documents, import and export of entries.
    [Collection("App state")]
    public class ExportTests : DataFolderTests
    {
        [Fact]
        public void TextGoesToRtfAndBack()
        {
            var service = new RtfHelperService();
            // The escaped text is wrapped with a font table, a generator group, a paragraph break,
            // a hidden group, a tab and a hex-escaped character, all of which ToText must handle.
            string rtf = @"{\rtf1\ansi{\fonttbl\f0\fswiss Helvetica;}{\*\generator Test;}\f0 " + service.ToRtf(@"C:\a {b} é") + @"\par {\v hidden}next\tab \'e0}";

            // \par becomes a newline, \tab a tab, \'e0 the character à in the ANSI code page, and
            // ToRtf's escaping of the backslash and braces is undone.
            Assert.Equal("C:\\a {b} é\nnext\tà", service.ToText(rtf));
            // Text that is not RTF comes back as it is, null gives an empty string, and RTF with
            // unbalanced braces is returned unchanged.
            Assert.Equal("plain text", service.ToText("plain text"));
            Assert.Equal(string.Empty, service.ToText(null));
            Assert.Equal(@"{\rtf1 unbalanced", service.ToText(@"{\rtf1 unbalanced"));
        }

        [Fact]
        public void AFileIsExtractedFromAXarArchive()
        {
            // Walks up from the test binaries to the folder holding stubs/xar and puts that folder
            // first on PATH, so extraction runs the xar found there.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "xar")))
                root = Path.GetDirectoryName(root);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory(Path.Combine(folder, "pkg", "Payload"));
            File.WriteAllText(Path.Combine(folder, "pkg", "Payload", "app.txt"), "payload");
            File.WriteAllText(Path.Combine(folder, "pkg", "Distribution"), "<installer-gui-script/>");
            string archive = Path.Combine(folder, "app.pkg");
            // bsdtar writes a real XAR archive of both files; waiting for the process means the
            // archive is complete before it is read.
            Process.Start(new ProcessStartInfo("bsdtar") { ArgumentList = { "--format", "xar", "-cf", archive, "Distribution", "Payload" }, WorkingDirectory = Path.Combine(folder, "pkg") }).WaitForExit();

            // The file is extracted into a new temporary folder, returned through temp, at its
            // path inside the archive.
            string file = XarHelper.ExtractFileFromXarFile(archive, "Payload/app.txt", out string temp);
            Assert.Equal(Path.Combine(temp, "Payload", "app.txt"), file);
            Assert.Equal("payload", File.ReadAllText(file));
            // The caller owns the temporary folder and deletes it.
            Directory.Delete(temp, true);

            // A file that is not an archive still gets a temporary folder but no result; a missing
            // file gets neither.
            Assert.Null(XarHelper.ExtractFileFromXarFile(Path.Combine(folder, "pkg", "Distribution"), "Payload/app.txt", out temp));
            Directory.Delete(temp, true);
            Assert.Null(XarHelper.ExtractFileFromXarFile(Path.Combine(folder, "missing.pkg"), "Payload/app.txt", out temp));
            Assert.Null(temp);
        }

        [Fact]
        public void AnEntryIsBuiltFromAnRdpFileAndWrittenBack()
        {
            var service = new ImportExportService();
            // Host and port are split from the full address line, and the entry is named after the
            // full address as written.
            var entry = service.BuildRDPConnection(Engine(), "screen mode id:i:2\r\nfull address:s:srv01:3390\r\nusername:s:alice\r\ndomain:s:CORP\r\n", true);
            Assert.Equal((ConnectionType.RDPConfigured, "srv01:3390", "srv01", 3390, "alice", "CORP"), (entry.ConnectionType, entry.Name, entry.Host, entry.HostPort, entry.HostUserName, entry.HostDomain));

            string file = Path.Combine(folder, "srv01.rdp");
            // The entry is written to an .rdp file, and importing its bytes into an empty entry
            // brings back host, user name and domain.
            service.ExportToRDPFile(Engine(), entry, file, OpenConnectionMode.Default);
            var copy = new Connection();
            Assert.True(service.ImportFromRDPBytes(copy, File.ReadAllBytes(file)));
            Assert.Equal(("srv01:3390", "alice", "CORP"), (copy.HostFull, copy.HostUserName, copy.HostDomain));
            // Text with no full address line, passed with false, builds no entry.
            Assert.Null(service.BuildRDPConnection(Engine(), "screen mode id:i:2", false));
        }

        [Fact]
        public void EntriesGoToAnRdmFileUnderAMasterKeyAndComeBack()
        {
            var service = new ImportExportService();
            var credential = new Connection { ConnectionType = ConnectionType.Credential, Name = "Admin", HostUserName = "admin", HostPassword = "s3cret" };
            // The session points to the credential by its ID, which lets IncludeRelated pull the
            // credential into the export.
            var session = new Connection { ConnectionType = ConnectionType.RDPConfigured, Name = "srv01", Host = "srv01", CredentialConnectionID = credential.ID.ToString() };
            var engine = Engine(credential, session);
            string file = Path.Combine(folder, "export.rdm");
            // The master key is passed as a SecureString taken from a NetworkCredential with an
            // empty user name.
            service.ExportToRDMFile(engine, file, [session], new ConnectionExportSettings { IncludeRelated = true, MasterKey = new System.Net.NetworkCredential("", "key").SecurePassword });

            // The session's name does not appear anywhere in the file, so its content is not
            // stored in clear.
            Assert.DoesNotContain("srv01", File.ReadAllText(file));
            var read = service.ReadConnectionsFromRDMFile(file, "key");
            // Reading with the key returns the session and then the related credential; the user
            // name survives but the password comes back null.
            Assert.Equal(["srv01", "Admin"], read.Select(c => c.Name));
            Assert.Equal(("admin", null), (read[1].HostUserName, read[1].HostPassword));
            // A wrong key gives an empty list rather than an exception.
            Assert.Empty(service.ReadConnectionsFromRDMFile(file, "other"));

            var export = service.DeserializeRDMFile(file, "key");
            // Importing into the same engine adds copies with new IDs under the given group, so
            // two originals and two copies make 4.
            var result = service.ImportFromRDMFile(engine, "Imported", export);
            Assert.Equal(4, engine.Connections.Count);
            Assert.Equal(["Imported", "Imported"], result.Connections.Select(c => c.Group));
            Assert.NotEqual(session.ID, result.Connections[0].ID);
        }

        [Fact]
        public void EntriesGoToCsvXmlAndZipFilesAndFilesAreImportedOrLinked()
        {
            var service = new ImportExportService();
            var entry = new Connection { ConnectionType = ConnectionType.RDPConfigured, Name = "srv01", Host = "srv01", Group = "Servers", HostUserName = "alice", HostPassword = "p,w" };
            string zip = Path.Combine(folder, "export.zip"), csv = Path.Combine(folder, "list.csv"), xml = Path.Combine(folder, "export.xml");
            // With true, the CSV also has user name, domain and password columns; it is stored as
            // export.csv inside a password-protected ZIP.
            service.ExportConnectionToCsvFile(Engine(), [entry], zip, true, "zip-password");
            using (var archive = Ionic.Zip.ZipFile.Read(zip))
            {
                using var content = new MemoryStream();
                archive["export.csv"].ExtractWithPassword(content, "zip-password");
                // The password holding a comma is quoted, the empty domain and description stay
                // empty, and lines end in CRLF.
                Assert.Equal("Name,Host,ConnectionType,Group,UserName,Domain,Password,Description\r\nsrv01,srv01,RDPConfigured,Servers,alice,,\"p,w\",\r\n", System.Text.Encoding.UTF8.GetString(content.ToArray()));
            }
            // With false, only name, host, type and group are written.
            service.ExportToCsvFile(Engine(), csv, [entry], false);
            Assert.Equal("Name,Host,ConnectionType,Group\r\nsrv01,srv01,RDPConfigured,Servers\r\n", File.ReadAllText(csv));
            service.ExportConnectionToXmlFile(Engine(), [entry], xml, "xml-password");
            // The XML file is protected with the password, and Unprotect reverses that.
            Assert.Contains("<Name>srv01</Name>", service.Unprotect(File.ReadAllText(xml), "xml-password"));

            string settings = Path.Combine(folder, "source.rdd");
            // Data source settings go through an .rdd file and come back as a single source with
            // the same type, name and file name.
            Assert.True(service.ExportDataSource(settings, new XmlConnectionDataSource { Name = "Local", FileName = "Connections.xml" }));
            var source = Assert.IsType<XmlConnectionDataSource>(Assert.Single(service.ImportDataSource(settings)));
            Assert.Equal(("Local", "Connections.xml"), (source.Name, source.FileName));

            var engine = Engine();
            File.WriteAllText(Path.Combine(folder, "web01.rdp"), "full address:s:web01\r\n");
            // The .rdp file becomes an RDP entry and the PDF a document entry named without its
            // extension, both in the Docs group; the PDF file is never created, yet it is still
            // linked.
            service.ImportOrLinkFiles(engine, [Path.Combine(folder, "web01.rdp"), Path.Combine(folder, "Manual.pdf")], false, "Docs");
            Assert.Equal([("web01", ConnectionType.RDPConfigured, "Docs"), ("Manual", ConnectionType.Document, "Docs")], engine.Connections.Select(c => (c.Name, c.ConnectionType, c.Group)));
            Assert.Equal(DocumentConnectionType.Pdf, engine.Connections[1].Document.DocumentType);
            EngineCurrencyManager.CurrentEngine = engine;
            // ExistList searches the current engine and finds the entry despite the different
            // case, returning its stored name.
            Assert.Equal("web01", service.ExistList("WEB01", "10.0.0.9"));
            EngineCurrencyManager.CurrentEngine = null;
        }

        [Fact]
        public void ReportsAreListedAndFoundAndTakeTheUsersStyleSheet()
        {
            var service = new ReportService();
            // The counts fix the registered reports at 22, of which 15 can be customized.
            Assert.Equal(22, ReportManager.Reports.Length);
            Assert.Equal(15, ReportManager.CustomizableReports.Length);
            var report = ReportManager.GetReportDescriptorByReportType("ConnectionStatus");
            Assert.IsType<ConnectionStatusReportDescriptor>(report);
            // Lookup by ID returns the same descriptor instance; an unknown ID gives null.
            Assert.Same(report, service.GetReportDescriptor(report.ReportID));
            Assert.Null(service.GetReportDescriptor(Guid.NewGuid()));

            File.WriteAllText(Path.Combine(folder, "status.css"), "td { color: red; }");
            Environment.SetEnvironmentVariable("RDM_TEST_REPORTS", folder);
            // The first style sheet path uses %RDM_TEST_REPORTS%, which is expanded from the
            // environment; the second names a file that does not exist.
            OptionManager.Options.ReportsArray = [new() { ReportID = report.ReportID, CssFilename = "%RDM_TEST_REPORTS%/status.css" }, new() { ReportID = ReportManager.Reports[0].ReportID, CssFilename = "missing.css" }];
            Assert.Equal("td { color: red; }", service.GetOptionReportCSS(Engine(), report.ReportID));
            // A missing style sheet, a report with no option and the SQL permission template all
            // give an empty string rather than an error.
            Assert.Equal(string.Empty, service.GetOptionReportCSS(Engine(), ReportManager.Reports[0].ReportID));
            Assert.Equal(string.Empty, service.GetOptionReportCSS(Engine(), Guid.Empty));
            Assert.Equal(string.Empty, service.GetResourceContent(service.SQLPermissionReportTemplate));
            // Options are static, so the list is emptied for later tests.
            OptionManager.Options.ReportsArray = [];
        }

        // A report run after the app's start on its local data source: the page that the system is asked to open.
        static string RunReport(Action<RemoteDesktopManager.ConnectionEngine> run, params Connection[] entries)
        {
            // Loading options and opening the default data source make its engine the current one,
            // which the report then uses.
            OptionManager.LoadOptions();
            DataSourceManager.OpenDefaultDataSource();
            var engine = EngineCurrencyManager.CurrentEngine;
            // Each entry is saved to the data source so the report can see it.
            Array.ForEach(entries, entry => engine.SaveConnection(entry, null, true));
            run(engine);
            // The last URL the workspace recorded is the HTML page the report wrote.
            return File.ReadAllText(AppKit.NSWorkspace.SharedWorkspace.OpenedUrls.Last().Path);
        }

        [Fact]
        public void TheReportPickedByNameListsTheExpiredEntries()
        {
            var (expired, current) = (new Connection { Name = "db01" }, new Connection { Name = "web01" });
            // One entry expired yesterday and one expires tomorrow, so only the first belongs in
            // the report.
            expired.MetaInformation.Expiration = DateTime.Now.AddDays(-1);
            current.MetaInformation.Expiration = DateTime.Now.AddDays(1);
            // SelectReport takes the report named in the UI service, so the name is set first and
            // cleared in the finally for later tests.
            RemoteDesktopManager.Kernel.UIService.SelectedReportName = "ConnectionExpiredEntry";
            try
            {
                string html = RunReport(ReportManager.SelectReport, expired, current);

                foreach (string text in new[] { "<title>Connection expired entry</title>", "<th>Expiration</th>", "<td>db01</td>", "<style" })
                    Assert.Contains(text, html);
                Assert.DoesNotContain("web01", html);
            }
            finally
            {
                RemoteDesktopManager.Kernel.UIService.SelectedReportName = null;
            }
        }

        [Fact]
        public void AReportOnUsersSaysTheLocalDataSourceHasNone()
        {
            // The local data source has no users, so the report writes a sentence saying so
            // instead of a table.
            string html = RunReport(engine => ReportManager.GetReportDescriptorByReportType("User").Execute(engine, false));

            Assert.Contains("<p>The data source Local has no users.</p>", html);
            Assert.DoesNotContain("<table>", html);
        }

        [Fact]
        public void AWebDocumentIsDownloadedFromItsServer()
        {
            // The server answers the guide's path with status 200 and its text, and any other path
            // with 404.
            using var server = new LocalServer((request, body) => request.RawUrl == "/files/guide.txt" ? (200, "read me") : (404, null));
            var entry = new Connection { ConnectionType = ConnectionType.Document, Name = "Guide" };
            entry.Document.DocumentType = DocumentConnectionType.Text;
            entry.Document.Filename = server.Url + "/files/guide.txt";

            // Text and bytes are read straight from the URL, and PrepareDocument saves a read-only
            // local copy named after the URL's file.
            Assert.Equal("read me", DocumentTypeManager.ExportDocumentToText(Engine(), entry));
            Assert.Equal("read me"u8.ToArray(), DocumentTypeManager.ExportDocumentToBytes(Engine(), entry));
            string file = DocumentTypeManager.PrepareDocument(Engine(), entry);
            Assert.Equal(("guide.txt", "read me", true), (Path.GetFileName(file), File.ReadAllText(file), new FileInfo(file).IsReadOnly));
            // The read-only flag is cleared first so the file can be deleted.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);

            entry.Document.Filename = server.Url + "/files/missing.txt";
            // A 404 from the server gives null bytes.
            Assert.Null(DocumentTypeManager.ExportDocumentToBytes(Engine(), entry));
            entry.Document.DocumentType = DocumentConnectionType.Unknown;
            // An Unknown document type has no handler and is not supported.
            Assert.Null(DocumentTypeManager.Find(Engine(), entry));
            Assert.False(DocumentTypeManager.IsSupported(Engine(), DocumentConnectionType.Unknown, null));
        }
    }
}
