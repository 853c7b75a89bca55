/*
 * Opens entries of several kinds through ConnectionManager.OpenConnection against the default data
 * source's engine. The constructor prepares that engine as the app's start does: add-ons,
 * application, options, data source and a default policy. Each test checks the session or process
 * that the open returns, its place in OpenedConnections, and the before-connection events that run
 * or cancel first. External programs are installed in the test folder, such as the browser from
 * InstallBrowser.
 */
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;

namespace Daldevel.Tests
{
    // Opening an entry (ConnectionManager.OpenConnection) after the app's start: its events, then the session of its kind.
    [Collection("App state")]
    public class OpeningTests : DataFolderTests
    {
        readonly RemoteDesktopManager.ConnectionEngine engine;

        public OpeningTests()
        {
            AddOnManager.Load();
            Application.Initialise();
            OptionManager.LoadOptions();
            DataSourceManager.OpenDefaultDataSource();
            PolicyManager.Policy = new ApplicationPolicy();
            // Taken after the default data source opens, since opening it sets the current engine.
            engine = EngineCurrencyManager.CurrentEngine;
        }

        // A default browser installed in the folder: the file that its program writes the address it was given to.
        internal static string InstallBrowser(string folder)
        {
            // Install returns the path of the file that the installed program writes to.
            var output = AddOnTests.Install(folder, "Browser", "browser");
            // The Info.plist names the executable and lists http among its URL schemes, which
            // makes this bundle a handler for http addresses.
            File.WriteAllText(Path.Combine(folder, "Browser.app", "Contents", "Info.plist"), "<plist><dict><key>CFBundleIdentifier</key><string>test.browser</string><key>CFBundleExecutable</key>"
                + "<string>browser</string><key>CFBundleURLTypes</key><array><dict><key>CFBundleURLSchemes</key><array><string>http</string></array></dict></array></dict></plist>");
            return output;
        }

        [Fact]
        public void AnRDPEntryRunsInTheHelperWhichConnectsUntilTheEntryIsClosed()
        {
            var entry = new Connection { Name = "server01", ConnectionType = ConnectionType.RDPConfigured, Host = "127.0.0.1", HostUserName = "alice", HostPassword = "s3cret" };
            (entry.RDP.DesktopWidth, entry.RDP.DesktopHeight) = (64, 48);

            var result = ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal);

            var (helper, session) = (result.RDPProcess, result.RDPProcess.RDPProxy);
            // The session reports connected, with the desktop size set on the entry, 64 by 48.
            Assert.Equal((true, 64, 48), (session.Connected, session.Width, session.Height));
            Assert.Contains(result, ConnectionManager.OpenedConnections);
            // Closing removes the result from OpenedConnections at once. The helper disconnects on
            // its own, hence the wait of up to ten seconds.
            ConnectionManager.CloseConnection(engine, entry);
            Assert.DoesNotContain(result, ConnectionManager.OpenedConnections);
            Assert.True(SpinWait.SpinUntil(() => !helper.Connected, 10000));     // the helper stopped
        }

        [Fact]
        public void AWebEntryOpensItsAddressInTheBrowserAndClosesWithIt()
        {
            var output = InstallBrowser(folder);
            var entry = new Connection { Name = "intranet", ConnectionType = ConnectionType.WebBrowser, Web = { Url = "http://127.0.0.1:9/$NAME$" } };

            var result = ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal);

            // The browser program writes the address and exits. Its exit ends the session, so
            // OpenedConnections loses the result within five seconds.
            result.Process.WaitForExit();
            Assert.Equal("http://127.0.0.1:9/intranet", File.ReadAllText(output).Trim());
            Assert.True(SpinWait.SpinUntil(() => !ConnectionManager.OpenedConnections.Contains(result), 5000));
        }

        [Fact]
        public void TheBeforeConnectScriptRunsWithTheEntrysHostAndOneThatFailsCancels()
        {
            var document = Path.Combine(folder, "notes.txt");
            File.WriteAllText(document, "notes");
            var entry = new Connection { Name = "notes", ConnectionType = ConnectionType.Document, Host = "127.0.0.1", Document = { Filename = document },
                Events = { BeforeConnection = { EventType = ConnectionEventType.CommandLine, CommandLine = $"echo $HOST$ > '{folder}/before.txt'", WaitForExit = true } } };

            // WaitForExit makes the open wait for the script, so before.txt exists as soon as
            // OpenConnection returns. Echo adds the trailing newline.
            var result = ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal);

            Assert.Equal("127.0.0.1\n", File.ReadAllText(Path.Combine(folder, "before.txt")));
            // The document itself is opened through the workspace as a file URL.
            Assert.Equal(NSUrl.FromFilename(document).AbsoluteString, NSWorkspace.SharedWorkspace.OpenedUrls.Last().AbsoluteString);
            ConnectionManager.CloseConnection(engine, entry);

            // A command that exits with status 3 counts as a failure and cancels the open.
            entry.Events.BeforeConnection.CommandLine = "exit 3";
            var opened = NSWorkspace.SharedWorkspace.OpenedUrls.Count;
            Assert.Null(ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal));
            // No new URL and no opened connection: the document was not opened.
            Assert.Equal(opened, NSWorkspace.SharedWorkspace.OpenedUrls.Count);
            Assert.DoesNotContain(ConnectionManager.OpenedConnections, r => r.Connection.ID == entry.ID);
        }

        [Fact]
        public void AnEntryWithACommandLineEventAsksFirstWhenRiskyEventsPromptCancelCancelsAndContinueIsRemembered()
        {
            // AlwaysPrompt asks before a command-line event runs. PromptAnswer sets the answer the
            // prompt receives.
            OptionManager.Options.SessionRiskyEvents = RiskyEvents.AlwaysPrompt;
            var entry = new Connection { Name = "notes", ConnectionType = ConnectionType.Document, Document = { Filename = folder },
                Events = { BeforeConnection = { EventType = ConnectionEventType.CommandLine, CommandLine = $"echo ran >> '{folder}/ran'", WaitForExit = true } } };
            try
            {
                UIService.PromptAnswer = System.Windows.Forms.DialogResult.Cancel;
                // Cancel refuses the open before the command runs.
                Assert.Null(ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal));
                Assert.False(File.Exists(Path.Combine(folder, "ran")));

                UIService.PromptAnswer = null;                                         // continue and remember
                ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal);
                UIService.PromptAnswer = System.Windows.Forms.DialogResult.Cancel;     // not asked again
                ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal);
                // Both later opens ran the command, giving two lines.
                Assert.Equal("ran\nran\n", File.ReadAllText(Path.Combine(folder, "ran")));

                entry.Events.BeforeConnection.CommandLine += " ";                        // changed: asked again
                // The remembered answer holds only for the exact command text, so the Cancel set
                // above now applies.
                Assert.Null(ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal));
            }
            finally
            {
                (UIService.PromptAnswer, OptionManager.Options.SessionRiskyEvents) = (null, 0);
                // Together with resetting the prompt answer and the risky-event option, this
                // closes what the earlier opens left open.
                ConnectionManager.CloseConnection(engine, entry);
            }
        }

        [Fact]
        public void AKindThatThisBuildDoesNotOpenIsRefusedBeforeItsEvents()
        {
            var entry = new Connection { Name = "screen", ConnectionType = ConnectionType.TeamViewer, Host = "127.0.0.1",
                Events = { BeforeConnection = { EventType = ConnectionEventType.CommandLine, CommandLine = $"touch '{folder}/ran'", WaitForExit = true } } };
            // Console.Error is swapped for a writer to capture the refusal message. It is restored
            // in finally so that a failed assertion does not leave it redirected.
            var (error, stderr) = (new StringWriter(), Console.Error);
            Console.SetError(error);
            try
            {
                Assert.Null(ConnectionManager.OpenConnection(engine, entry, OpenConnectionMode.Normal));
            }
            finally
            {
                Console.SetError(stderr);
            }

            Assert.Contains("The entry screen is of the kind TeamViewer, which this build does not open.", error.ToString());
            Assert.DoesNotContain(ConnectionManager.OpenedConnections, r => r.Connection.ID == entry.ID);
            // The file that touch would create is absent, so the command never ran.
            Assert.False(File.Exists(Path.Combine(folder, "ran")));
        }
    }
}
