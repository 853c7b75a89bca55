/*
 * Runs the command-line mode through ConsoleService in the test's data folder and checks exit
 * codes, printed text and which sessions end up open. Run captures standard output and error and
 * puts the real writers back afterwards. MakeEntry gives the tests a saved local data source
 * holding one web entry. The codes seen here are 0 for a switch handled at once, null when opening
 * is left to AutoOpenManager.Open, and -1 for help or for nothing to open.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // The command-line mode (ConsoleService.Run), in the test's own data folder.
    [Collection("App state")]
    public class CommandLineTests : DataFolderTests
    {
        /// <summary>
        /// Returns the exit code, which may be null, followed by what went to standard output and
        /// to standard error.
        /// </summary>
        static (int?, string, string) Run(params string[] args)
        {
            var (output, error) = (new StringWriter(), new StringWriter());
            // The real writers are kept so finally can restore them even when Run throws.
            var (stdout, stderr) = (Console.Out, Console.Error);
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                var console = new ConsoleService();
                // Each run starts from a reset console service, so switches from an earlier run do
                // not carry over.
                console.Reset();
                return (console.Run(args), output.ToString(), error.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
        }

        // The local data source, made in the test's folder, with one entry that the options let the command line name.
        internal static (XmlConnectionDataSource, Connection) MakeEntry()
        {
            OptionManager.LoadOptions();
            // The changed option is saved before the data source opens, so later runs read it from
            // the data folder.
            OptionManager.Options.OpenSessionShortcutSilent = false;
            OptionManager.SaveOptions(true);    // saved although no main window is ready
            DataSourceManager.OpenDefaultDataSource();
            // OpenDefaultDataSource on a fresh folder is expected to have made the local XML
            // source as the only one.
            var local = (XmlConnectionDataSource)DataSourceManager.DataSources[0];
            var entry = new Connection { ID = Guid.NewGuid(), Name = "intranet", ConnectionType = ConnectionType.WebBrowser, Web = { Url = "http://127.0.0.1:9/" } };
            local.SaveConnections(null, new[] { entry });
            return (local, entry);
        }

        // What a link or an .rdm file hands on is opened once the app has started (AutoOpenManager.Open, which the start
        // calls when the command line keeps the app running), and only once; /Close closes the entry's sessions.
        [Fact]
        public void AnUnknownSwitchIsRefusedEntriesAreOpenedByIDLinkOrFileAndClosedAndHelpListsTheSwitches()
        {
            var (local, entry) = MakeEntry();
            var other = new Connection { ID = Guid.NewGuid(), Name = "wiki", ConnectionType = ConnectionType.WebBrowser, Web = { Url = "http://127.0.0.1:9/wiki" } };
            // Saving both entries leaves the data source holding entry and other.
            local.SaveConnections(null, new[] { entry, other });
            var file = Path.Combine(folder, "intranet.rdm");
            var saved = new Connection { Name = "intranet file", ConnectionType = ConnectionType.WebBrowser, Web = { Url = "http://127.0.0.1:9/" }, OpenEmbedded = true };
            File.WriteAllText(file, SerializationManager.SaveObjectToString(new[] { saved }));
            var browser = OpeningTests.InstallBrowser(folder);
            // The browser stays a few seconds: its session is open until its process ends.
            File.WriteAllText(Path.Combine(folder, "Browser.app", "Contents", "MacOS", "browser"), $"#!/bin/sh\necho \"$@\" > '{browser}'\nsleep 5\n");

            // An unknown switch is reported on standard error but still ends with exit code 0.
            var (code, _, error) = Run("/Bogus");
            Assert.Equal(0, code);
            Assert.Contains("Unknown switch: /Bogus", error);

            (code, var output, _) = Run($"/DataSource:{local.ID}", $"/Session:{entry.ID}");
            Assert.Equal(0, code);
            Assert.Contains("Opening session intranet...", output);
            // The browser starts in its own process, so the test waits up to 5000 ms for the URL
            // to appear in the file.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(browser) && File.ReadAllText(browser).Trim() == "http://127.0.0.1:9/", 5000));   // opened in the browser

            // /Close is expected to close the entry's sessions, so none remains after Open.
            Assert.Equal(0, Run("/Close", $"/Session:{entry.ID}").Item1);
            AutoOpenManager.Open();
            Assert.DoesNotContain(ConnectionManager.OpenedConnections, r => r.Connection.ID == entry.ID);

            // The link returns null and opens nothing until AutoOpenManager.Open runs.
            Assert.Null(Run($"rdm://open?DataSource={local.ID}&Session={entry.ID}").Item1);
            Assert.DoesNotContain(ConnectionManager.OpenedConnections, r => r.Connection.ID == entry.ID);
            AutoOpenManager.Open();
            Assert.Contains(ConnectionManager.OpenedConnections, r => r.Connection.ID == entry.ID);

            Assert.Null(Run(file).Item1);
            AutoOpenManager.Open();
            // A second Open must not reopen the file's entry; exactly one session of it is
            // expected.
            AutoOpenManager.Open();
            Assert.Single(ConnectionManager.OpenedConnections, r => r.Connection.ID == saved.ID);

            (code, output, _) = Run("/?");
            // Help ends with -1 and lists the switches in lower case.
            Assert.Equal(-1, code);
            Assert.Contains("/session:<value>", output);

            // Help was for its own run; the entries after one that is already open are opened too.
            (code, output, _) = Run($"/DataSource:{local.ID}", $"/Session:{entry.ID};{other.ID}");
            Assert.Contains("Opening session wiki...", output);
            Assert.Contains(ConnectionManager.OpenedConnections, r => r.Connection.ID == other.ID);

            var notes = Path.Combine(folder, "notes.rdm");    // nothing in it opens
            File.WriteAllText(notes, SerializationManager.SaveObjectToString(new[] { new Connection { Name = "a", ConnectionType = ConnectionType.Note }, new Connection { Name = "b", ConnectionType = ConnectionType.Note } }));
            // A file holding only note entries has nothing to open and ends with -1.
            Assert.Equal(-1, Run(notes).Item1);
        }

        [Fact]
        public void AnRdpFileOpensItsAddressInTheRDPHelper()
        {
            // Only the options and the data source are needed here; the entry is not used.
            MakeEntry();
            var file = Path.Combine(folder, "lab.rdp");
            File.WriteAllText(file, "full address:s:127.0.0.1:3390\r\nusername:s:alice\r\n");

            Assert.Null(Run(file).Item1);
            AutoOpenManager.Open();

            // The session is named after the file name without its extension.
            var session = Assert.Single(ConnectionManager.OpenedConnections, r => r.Connection.Name == "lab");
            Assert.Equal((ConnectionType.RemoteDesktop, "127.0.0.1", 3390, "alice"), (session.Connection.ConnectionType, session.Connection.Host, session.Connection.HostPort, session.Connection.HostUserName));
            Assert.True(session.RDPProcess.RDPProxy.Connected);
            // Closing the session keeps it from staying in the shared list of opened connections.
            ConnectionManager.CloseConnection(null, session);
        }

        /// <summary>
        /// One row has a root element of another name; the other has a connection whose kind is
        /// unknown.
        /// </summary>
        [Theory]
        [InlineData("<Entries />")]
        [InlineData("<ArrayOfConnection><Connection><ConnectionType>Bogus</ConnectionType></Connection></ArrayOfConnection>")]
        public void ALinkThatIsNotOneAndAnRdmFileOfAnotherShapeAreRefused(string content)
        {
            var file = Path.Combine(folder, "other.rdm");
            File.WriteAllText(file, content);

            // The bracket makes the link unparsable, and the error is printed on standard output
            // with exit code -1.
            var (code, output, _) = Run("rdm://[oops");
            Assert.Equal((-1, "ERROR: Invalid link rdm://[oops"), (code, output.Trim()));
            Assert.Equal(-1, Run(file).Item1);      // as an empty file
        }
    }
}
