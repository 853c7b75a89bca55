/*
 * Tests the CSV and XML importers against small files written into a temporary folder, each
 * importer built on the ImportContext below, which records every error message and creates bare
 * Connection objects. The CSV importers work in two steps: ReadCsv on a file, then Import on its
 * rows with a connection type and an optional base group under which imported groups are nested.
 * The XML importer takes the file path directly with a transfer type and a set of enabled sync
 * fields, and hands its attachments over separately. Each test checks the entries produced, how
 * malformed rows count toward SkipCount or ErrorCount, and the messages reported.
 */
using System.IO.Compression;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.Tests
{
    // The importers' caller hands in its execution context: this one makes plain entries and keeps the messages.
    class ImportContext : IKeePassXmlImporterExecutionContext
    {
        /// <summary>
        /// Every error route, whether shown or logged, lands in this list so tests can assert on
        /// exact messages; debug logging is dropped.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public string BaseGroup;

        public void ShowErrorMessage(string message) => Messages.Add(message);
        public void LogSilentError(string message) => Messages.Add(message);
        /// <summary>
        /// For exceptions only the type name is kept, so assertions don't depend on exception text.
        /// </summary>
        public void LogSilentError(Exception exception) => Messages.Add(exception.GetType().Name);
        public void LogSilentErrorWithoutErrorHandling(Exception exception) => Messages.Add(exception.GetType().Name);
        public void LogDebug(Exception exception) { }
        public void LogDebug(string message) { }
        /// <summary>
        /// Creates bare entries so assertions see only what the importer sets.
        /// </summary>
        public Connection CreateConnectionInstance(ConnectionType connectionType) => new Connection { ConnectionType = connectionType };
        public string GetBaseGroup() => BaseGroup;

        /// <summary>
        /// Tells an importer how to present an attachment by its file name: names ending in .txt
        /// become text documents with tab information shown; any other name gives null.
        /// </summary>
        public (DocumentConnectionType DocumentConnectionType, string Preview, bool DisplayTabInformation)? GetDocumentConnectionTypeBasedOnFilename(string key)
            => key.EndsWith(".txt") ? (DocumentConnectionType.Text, "Text", true) : null;
    }

    public class ImporterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder and context;
        /// Dispose removes the folder and its files.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("rdm-import-").FullName;
        readonly ImportContext context = new ImportContext();

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Writes text to a file in the test folder and returns the full path for ReadCsv or
        /// Import.
        /// </summary>
        string Write(string name, string text)
        {
            var fileName = Path.Combine(folder, name);
            File.WriteAllText(fileName, text);
            return fileName;
        }

        [Fact]
        public void BitwardenPersonalExportGivesLoginsAndNotes()
        {
            var importer = new BitwardenCsvImporter(context);
            // Rows: a full login whose quoted fields cell holds two "name: value" lines and whose
            // quoted URI cell holds two URLs; a secure note; a row cut short after the type; and a
            // login with no values.
            var csv = importer.ReadCsv(Write("bitwarden.csv",
                "folder,favorite,type,name,notes,fields,reprompt,login_uri,login_username,login_password,login_totp\n" +
                "Social,,login,Mail,my notes,\"pin: 1234\ncolor: blue\",0,\"https://mail.test,https://webmail.test\",alice,s3cret,otpauth://totp/Mail:alice?secret=JBSWY3DP&issuer=Mail\n" +
                ",,note,Wifi,the key,,0,,,,\n" +
                "Work,,login\n" +
                ",,login,,,,0,,,,\n"));

            // For PasswordEchoNet the login goes into the Host* fields, and the base group
            // "Imported" prefixes each folder.
            var entries = importer.Import(csv, ConnectionType.PasswordEchoNet, "Imported");

            Assert.Equal(2, entries.Length);
            var login = entries[0];
            Assert.Equal(("Mail", "my notes", "alice", "s3cret"), (login.Name, login.Description, login.HostUserName, login.HostPassword));
            // The first URI becomes the entry's URL and the rest become equivalent URLs.
            Assert.Equal("https://mail.test", login.HostUrl);
            Assert.Equal("https://webmail.test", Assert.Single(login.Web.EquivalentUrlItems).Url);
            // The OTP key is the secret parameter taken from the otpauth URI, stored as a field
            // value.
            Assert.Equal(("JBSWY3DP", CredentialSourceMode.Field), (login.OTP.Key, login.OTP.SourceMode));
            Assert.Equal(Path.Combine("Imported", "Social"), login.Group);
            // Each "name: value" line becomes a numbered custom field; the text after the colon is
            // kept as is, leading space included.
            Assert.Equal(("pin", " 1234", "color"), (login.MetaInformation.CustomField1Title, login.MetaInformation.CustomField1Value, login.MetaInformation.CustomField2Title));
            var note = entries[1];
            // A note row becomes a Note entry with its notes as the secure note text; with no
            // folder it lands in the base group itself.
            Assert.Equal((ConnectionType.Note, "Wifi", "the key", "Imported"), (note.ConnectionType, note.Name, note.DataEntry.SecureNoteRtf, note.Group));
            // The row with too few columns and the empty login are skipped.
            Assert.Equal((2, 0), (importer.SkipCount, importer.ErrorCount));
        }

        [Fact]
        public void BitwardenOrganisationExportGivesOneEntryPerCollection()
        {
            var importer = new BitwardenCsvImporter(context);
            // This export has a collections column in place of folder; the first row belongs to
            // two collections, and the second has a fields cell without a colon.
            var csv = importer.ReadCsv(Write("organization.csv",
                "collections,type,name,notes,fields,reprompt,login_uri,login_username,login_password,login_totp\n" +
                "\"Team,Ops\",login,Router,,,0,https://router.test,admin,pw,\n" +
                "Team,login,Switch,,no colon here,0,,admin,pw,\n"));

            var entries = importer.Import(csv, ConnectionType.Credential, null);

            // The copies for the other collections come first.
            Assert.Equal(new[] { "Ops", "Team" }, entries.Select(e => e.Group));
            // Both copies carry the same login; for the Credential type it goes into Credentials.
            Assert.All(entries, e => Assert.Equal(("Router", "admin", "pw"), (e.Name, e.Credentials.UserName, e.Credentials.Password)));
            // A custom field without its "name: value" form fails the row.
            Assert.Equal(1, importer.ErrorCount);
            // Rows are numbered from 1 for the first data row after the header, so the second data
            // row is "row 2".
            Assert.Contains("Import error at row 2", context.Messages);

            // Under a base group, every collection's copy goes in it
            Assert.Equal(new[] { Path.Combine("Imported", "Ops"), Path.Combine("Imported", "Team") }, importer.Import(csv, ConnectionType.Credential, "Imported").Select(e => e.Group));
        }

        [Fact]
        public void AnEmptyFileIsReported()
        {
            var importer = new BitwardenCsvImporter(context);

            // A file with only a header yields no entries and a single "unable to load" message,
            // not an exception.
            Assert.Empty(importer.Import(importer.ReadCsv(Write("empty.csv", "folder,favorite,type,name\n")), ConnectionType.Credential, null));
            Assert.Equal(MsgResources.UnableToLoadTheData, Assert.Single(context.Messages));
        }

        /// <summary>
        /// Gzips UTF-8 text and Base64-encodes it, the form of the XML's compressed Binary
        /// elements; the inner using closes the GZipStream so its data is flushed before ToArray
        /// reads the buffer.
        /// </summary>
        static string Gzip64(string text)
        {
            using var stream = new MemoryStream();
            using (var gzip = new GZipStream(stream, CompressionMode.Compress))
                gzip.Write(Encoding.UTF8.GetBytes(text));
            return Convert.ToBase64String(stream.ToArray());
        }

        [Fact]
        public void KeePassXmlGivesEntriesGroupsAndAttachments()
        {
            // The file holds one entry with a history version sharing its UUID, an attachment
            // referring to binary 0 in the metadata, and a nested group with one more entry.
            var file = Write("keepass.xml", $"""
                <?xml version="1.0" encoding="utf-8" standalone="yes"?>
                <KeePassFile>
                  <Meta><Binaries><Binary ID="0" Compressed="True">{Gzip64("hello")}</Binary></Binaries></Meta>
                  <Root><Group><Name>Database</Name>
                    <Entry><UUID>AAECAwQFBgcICQoLDA0ODw==</UUID>
                      <String><Key>Title</Key><Value>Mail</Value></String>
                      <String><Key>UserName</Key><Value>bob</Value></String>
                      <String><Key>Password</Key><Value ProtectInMemory="True">pw</Value></String>
                      <String><Key>Notes</Key><Value>old account</Value></String>
                      <String><Key>URL</Key><Value>https://mail.test</Value></String>
                      <Binary><Key>readme.txt</Key><Value Ref="0" /></Binary>
                      <History><Entry><UUID>AAECAwQFBgcICQoLDA0ODw==</UUID><String><Key>Title</Key><Value>Old mail</Value></String></Entry></History>
                    </Entry>
                    <Group><Name>Web</Name><Entry><UUID>EBESExQVFhcYGRobHB0eHw==</UUID><String><Key>Title</Key><Value>Forum</Value></String></Entry></Group>
                  </Group></Root>
                </KeePassFile>
                """);
            // Every sync field is enabled, so the first pass maps every value the importer reads.
            var fields = Enum.GetValues<SyncFieldName>().Select(f => new SyncField { Field = f, Enabled = true }).ToArray();
            var importer = new KeePassXmlImporter(context);

            var entries = importer.Import(file, XmlTransferType.Credentials, fields, true);

            // The history's old version is not an entry; inner groups come first.
            Assert.Equal(new[] { ("Forum", @"Database\Web"), ("Mail", "Database") }, entries.Select(e => (e.Name, e.Group)));
            var mail = entries[1];
            Assert.Equal((ConnectionType.Credential, "bob", "pw", "https://mail.test"), (mail.ConnectionType, mail.Credentials.UserName, mail.Credentials.Password, mail.Url));
            // The description is the notes followed by the URL on a new line.
            Assert.Equal("old account" + Environment.NewLine + "https://mail.test", mail.Description);
            // The entry's UUID text is kept as SynchronizedItemID.
            Assert.Equal("AAECAwQFBgcICQoLDA0ODw==", mail.SynchronizedItemID);
            // The attachment is decompressed from its gzipped binary and tied to the entry's ID;
            // the .txt name makes it a text document shown on the information tab.
            var attachment = Assert.Single(importer.GetAttachmentItems());
            Assert.Equal((mail.ID, "readme.txt", "hello"), (attachment.ConnectionID, attachment.Title, Encoding.UTF8.GetString(attachment.AttachmentData)));
            Assert.Equal((DocumentConnectionType.Text, ConnectionDisplayMode.InformationTabWithoutIcon), (attachment.Document.DocumentType, attachment.DisplayMode));
            // GetAttachmentItems hands the collected attachments over once; a second call gives
            // none.
            Assert.Empty(importer.GetAttachmentItems());

            // As web sites, under a base group, with only the name and the user name taken.
            context.BaseGroup = "Imported";
            // Only Name and UserName are enabled, so the password stays null; the base group now
            // comes from the context. Index 1 is the mail entry, after the inner group's entry.
            var web = importer.Import(file, XmlTransferType.Website, fields.Where(f => f.Field is SyncFieldName.Name or SyncFieldName.UserName).ToArray(), false)[1];
            Assert.Equal((ConnectionType.Web, "Mail", "bob", null, Path.Combine("Imported", "Database")), (web.ConnectionType, web.Name, web.Web.UserName, web.Web.Password, web.Group));
            // This pass collects no attachments.
            Assert.Empty(importer.GetAttachmentItems());

            // A missing file gives an empty result and the "unable to find" message; it is the
            // only message because the earlier passes reported nothing.
            Assert.Empty(importer.Import(Path.Combine(folder, "missing.xml"), XmlTransferType.Website, fields, false));
            Assert.Equal(MsgResources.UnableToFindTheKeePassDatabase, Assert.Single(context.Messages));
        }

        [Fact]
        public void RoboFormCsvGivesWebEntriesFromItsColumnAliases()
        {
            var importer = new RoboFormV9CsvImporter(context);
            // The header uses this exporter's own column names (Title, Url, MatchUrl, Login, Note,
            // Folder); the second row is entirely empty and is dropped.
            var csv = importer.ReadCsv(Write("roboform.csv",
                "Title,Url,MatchUrl,Login,Password,Note,Folder\n" +
                "Forum,https://forum.test,https://forum.test/login,carol,pw,hobby,/Hobbies/Boards\n" +
                ",,,,,,\n"));

            // This importer takes the base group as a fourth argument, after a null.
            var forum = Assert.Single(importer.Import(csv, ConnectionType.Web, null, "Imported"));

            Assert.Equal(("Forum", "carol", "pw", "hobby"), (forum.Name, forum.Web.UserName, forum.Web.Password, forum.Description));
            // Url fills the browser URL and MatchUrl becomes the only equivalent URL.
            Assert.Equal(("https://forum.test", "https://forum.test/login"), (forum.WebBrowserUrl, Assert.Single(forum.Web.EquivalentUrlItemsList).Url));
            // The folder's leading slash is dropped and the rest, inner slash kept, is combined
            // under the base group.
            Assert.Equal(Path.Combine("Imported", "Hobbies/Boards"), forum.Group);
        }

        [Fact]
        public void SplashIDCsvHasNoHeaderAndARowWithTooFewColumnsIsAnError()
        {
            var importer = new SplashIDCsvImporter(context);
            // There is no header row, so columns are read by position (category, name, user,
            // password, URL); the second row stops after the name.
            var csv = importer.ReadCsv(Write("splashid.csv", "Web Logins,Bank,dave,pw1,https://bank.test\nWeb Logins,Shop\n"));

            var bank = Assert.Single(importer.Import(csv, ConnectionType.PasswordEchoNet, "Imported"));

            Assert.Equal(("Bank", "dave", "pw1", "https://bank.test", "Imported"), (bank.Name, bank.HostUserName, bank.HostPassword, bank.DataEntry.Url, bank.Group));
            // Unlike the short row in the first test, which was skipped, a short row here counts
            // as an error.
            Assert.Equal((0, 1), (importer.SkipCount, importer.ErrorCount));
            Assert.Contains("Import error at row 2", context.Messages);
        }

        [Fact]
        public void SerialCsvReadsItsColumnsByItsOwnNames()
        {
            var importer = new SerialCsvImporter(context);
            // The header names are French: Produit gives the entry name, Nom the user name and
            // Numéro the password; Version is not asserted.
            var csv = importer.ReadCsv(Write("serials.csv", "Produit,Version,Nom,Numéro\nEditor,2.1,Erin,ABCD-1234\n"));

            var serial = Assert.Single(importer.Import(csv, ConnectionType.Credential, null));

            Assert.Equal(("Editor", "Erin", "ABCD-1234"), (serial.Name, serial.Credentials.UserName, serial.Credentials.Password));
        }
    }
}
