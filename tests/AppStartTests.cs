/*
 * Starts the built app as a child process with HOME set to the test's data folder, so it reads the
 * options, data sources and templates the test wrote through the managers beforehand. Run types
 * standard input, waits, and returns the exit code with the combined output; Start leaves the app
 * running for tests that end it with SIGTERM through Quit or by creating the file 'close' that the
 * installed browser script waits for. Most tests then check files written by installed
 * shell-script applications or by connection events, since the app's own state is out of the
 * test's reach.
 */
using System.Diagnostics;
using System.Reflection;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Newtonsoft.Json.Linq;

namespace Daldevel.Tests
{
    // The app's start through its real Main: the program is run in the test's own data folder.
    [Collection("App state")]
    public class AppStartTests : DataFolderTests
    {
        /// <summary>
        /// The app's path comes from the assembly metadata under the key "RemoteDesktopManager";
        /// First throws if the build did not set it.
        /// </summary>
        internal static readonly string program = typeof(AppStartTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RemoteDesktopManager").Value;

        // The update check at start reads a feed on this machine (none answers unless a test serves one).
        public AppStartTests() => Environment.SetEnvironmentVariable("RDM_UPDATE_FEED_URL", "http://127.0.0.1:9/{0}.xml");

        (int, string) Run(params string[] args) => Run(string.Empty, false, args);

        // The run types the lock screen's answers on the app's standard input; an app that stays locked keeps running
        // without acting on its command line, and is ended after a few seconds. Returns its output, then its error output.
        (int, string) Run(string input, bool staysLocked, params string[] args)
        {
            using var process = Start(true, args);
            // Reading standard error asynchronously, before writing input and waiting, keeps the
            // app from blocking on a full error pipe while the test waits for its exit.
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(input);
            // Closing standard input gives the app end of input once the typed answers are used
            // up, instead of leaving a prompt waiting for more.
            process.StandardInput.Close();
            // Three seconds for a run expected to stay locked, since it never ends by itself; one
            // minute otherwise.
            var exited = process.WaitForExit(staysLocked ? 3000 : 60000);
            if (!exited)
                process.Kill();
            var output = process.StandardOutput.ReadToEnd();
            // The wait without a time-out lets a killed app finish exiting, so ExitCode can be
            // read.
            process.WaitForExit();
            // A run that had to be killed passes only when it was expected to stay locked.
            Assert.True(exited || staysLocked);
            // Output and error output are joined, so tests search one text for messages written to
            // either.
            return (process.ExitCode, output + error.Result);
        }

        // Starts the app in the test's data folder, and leaves it running; redirected, its standard input and outputs are the test's.
        Process Start(params string[] args) => Start(false, args);

        /// <summary>
        /// The Environment collection starts from the test process's own variables, so the app also
        /// gets RDM_UPDATE_FEED_URL as the constructor or a test set it; only HOME is replaced.
        /// </summary>
        Process Start(bool redirected, params string[] args) => Process.Start(new ProcessStartInfo(program, args)
            { RedirectStandardOutput = redirected, RedirectStandardError = redirected, RedirectStandardInput = redirected, Environment = { ["HOME"] = folder } });

        // Quits the app as the terminal's kill does.
        static void Quit(Process process) => Process.Start("kill", $"-TERM {process.Id}").WaitForExit();

        [Fact]
        public void WithoutArgumentsTheAppKeepsRunning()
        {
            // The pass condition is that the app has not exited after five seconds; Kill then ends
            // it.
            using var process = Process.Start(program);

            Assert.False(process.WaitForExit(5000));
            process.Kill();
        }

        [Fact]
        public void HelpEndsTheAppOnceItsLocalDataSourceIsMade()
        {
            var (code, _) = Run("/?");

            // An exit code of -1 reaches the parent as 255 because only the low eight bits of a
            // process's exit status are kept.
            Assert.Equal(255, code);    // ShowHelp's -1
            // The path lies under HOME, here the test's folder, so the file proves the app made
            // its local data source before help ended it.
            Assert.True(File.Exists(Path.Combine(folder, "config", "Remote Desktop Manager", "DataSources", "Connections.xml")));
        }

        [Fact]
        public void AnEntryOfTheDataSourceIsOpenedByItsID()
        {
            // MakeEntry gives the local data source and an entry that the app names intranet in
            // its output.
            var (local, entry) = CommandLineTests.MakeEntry();

            var (code, output) = Run($"/DataSource:{local.ID}", $"/Session:{entry.ID}");

            Assert.Equal(0, code);
            Assert.Contains("Opening session intranet...", output);
        }

        // The command line opens its entry (not embedded) in the default browser, whose session is open until the test
        // writes the file 'close', or ends. Returns once the browser opened it (or the file named is there).
        Process OpenInBrowser(Action<Connection> change = null, string waitFor = null)
        {
            var (local, entry) = CommandLineTests.MakeEntry();
            change?.Invoke(entry);
            // The entry is saved after change has run, so the app reads the changed entry from the
            // data source.
            local.SaveConnections(null, [entry]);
            var opened = OpeningTests.InstallBrowser(Path.Combine(folder, "Applications"));
            // The browser's program is replaced: it writes its arguments over the file that
            // InstallBrowser returned, then loops until 'close' exists or the test's folder is
            // gone, so the session stays open for the test and no browser outlives a removed
            // folder.
            File.WriteAllText(Path.Combine(folder, "Applications", "Browser.app", "Contents", "MacOS", "browser"),
                $"#!/bin/sh\necho \"$@\" > '{opened}'\nwhile [ -d '{folder}' ] && [ ! -f '{folder}/close' ]; do sleep 0.1; done\n");
            // Not redirected, so the app's output goes to the test's console and Quit or the close
            // file must end it.
            var process = Start($"/DataSource:{local.ID}", $"/Session:{entry.ID}");
            // waitFor lets a caller wait for a file written before the browser opens, such as one
            // that a blocking before-connection event creates.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(waitFor ?? opened), 60000));
            return process;
        }

        [Fact]
        public void TheSessionThatTheCommandLineOpenedKeepsTheAppRunningUntilItCloses()
        {
            using var process = OpenInBrowser();

            // Two seconds on the app still runs, because the session opened from the command line
            // holds it.
            Assert.False(process.WaitForExit(2000));
            // The file ends the browser's loop, which closes the session and so ends the app.
            File.WriteAllText(Path.Combine(folder, "close"), string.Empty);
            Assert.True(process.WaitForExit(10000));
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void ATemplateOpensOnTheHostGivenInPlaceOfItsQuickConnectVariable()
        {
            // Only the data source is needed here; the template is saved as a local template and
            // the options saved, so the started app reads both.
            CommandLineTests.MakeEntry();
            var template = new Connection { TemplateName = "Intranet", ConnectionType = ConnectionType.WebBrowser, Web = { Url = "http://$QUICK_CONNECT$:8080/start" }, LocalTemplate = true };
            TemplateManager.SaveTemplate(EngineCurrencyManager.CurrentEngine, template);
            OptionManager.SaveOptions(true);
            var browser = OpeningTests.InstallBrowser(Path.Combine(folder, "Applications"));

            Assert.Equal(0, Run($"/Template:{template.ID}", "/Host:server01").Item1);

            // The browser may write its file after the app has exited, hence the five-second wait.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(browser) && File.ReadAllText(browser).Trim() == "http://server01:8080/start", 5000));
        }

        // Installs OpenVPN Connect (its test application) with the profile p1 of a file; gives the VPN settings that
        // connect that file's profile to the entry, and returns the file of the test application's arguments.
        string InstallOpenVPNConnect(Connection entry)
        {
            var (applications, profile) = (Path.Combine(folder, "Applications"), Path.Combine(folder, "office.ovpn"));
            // The bundle is named "OpenVPN Connect" with a program of the same name; the returned
            // log collects the argument line of each start.
            var log = AddOnTests.Install(applications, "OpenVPN Connect", "OpenVPN Connect");
            File.WriteAllText(profile, "client");
            // Profile p1 points at the profile file, which lets the add-on match the entry's
            // ProfilePath to p1, as the expected --connect-shortcut=p1 shows.
            var status = new JObject { ["profiles"] = new JObject { ["p1"] = new JObject { ["id"] = "p1", ["profileDisplayName"] = "Office", ["filePath"] = profile } } };
            Directory.CreateDirectory(Path.Combine(folder, "Library/Application Support/OpenVPN Connect/data"));
            // status is serialized text stored inside persist:root, which is itself serialized
            // text, so conf.json nests JSON as strings two levels deep.
            File.WriteAllText(Path.Combine(folder, "Library/Application Support/OpenVPN Connect/data/conf.json"), new JObject { ["persist:root"] = new JObject { ["status"] = status.ToString() }.ToString() }.ToString());
            (entry.VPN.Application, entry.VPN.ApplicationSubType, entry.VPN.AddOn.Properties) = (VPNApplication.AddOn,
                new Guid(OpenVPNConnectAddOnOpener.ADDON_ID).ToString(), new OpenVPNConnectConfiguration { ProfileType = OpenVPNConnectProfileType.Path, ProfilePath = profile }.ToXml());
            return log;
        }

        [Fact]
        public void AnEntrysOpenVPNConnectProfileConnectsBeforeItsSessionAndQuitsAfter()
        {
            string log = null;
            // The lambda sets both log and the entry's VPN mode in one tuple; OpenInBrowser runs
            // it before saving, so the saved entry carries the VPN settings.
            using var process = OpenInBrowser(entry => (log, entry.VPN.Mode) = (InstallOpenVPNConnect(entry), VPNMode.Default));

            // By the time the browser opened, the VPN had been connected exactly once.
            Assert.Equal("--connect-shortcut=p1", File.ReadAllText(log).Trim());
            File.WriteAllText(Path.Combine(folder, "close"), string.Empty);
            Assert.True(process.WaitForExit(10000));
            // The log may get --quit only after the app has exited, so the test waits up to five
            // seconds for it.
            Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(log).EndsWith("--quit\n"), 5000));
        }

        // A VPN entry's session is its VPN: its own VPN mode does not open it a second time.
        [Fact]
        public void AVPNEntryOpenedFromTheCommandLineConnectsOnceAndKeepsTheAppRunningUntilItIsQuit()
        {
            var (local, _) = CommandLineTests.MakeEntry();
            // The entry's type is VPN, so opening it is the VPN connection itself.
            var vpn = new Connection { ID = Guid.NewGuid(), Name = "office", ConnectionType = ConnectionType.VPN };
            var log = InstallOpenVPNConnect(vpn);
            vpn.VPN.Mode = VPNMode.Default;
            local.SaveConnections(null, [vpn]);

            // Started without a browser: the only sign of the open is the add-on's log.
            using var process = Start($"/DataSource:{local.ID}", $"/Session:{vpn.ID}");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(log), 60000));
            // The open VPN session keeps the app running.
            Assert.False(process.WaitForExit(2000));
            Assert.Equal("--connect-shortcut=p1", File.ReadAllText(log).Trim());
            Quit(process);
            Assert.True(process.WaitForExit(10000));
            // The whole log holds one connect and one quit, so the VPN mode did not connect a
            // second time.
            Assert.Equal("--connect-shortcut=p1\n--quit\n", File.ReadAllText(log));
        }

        [Fact]
        public void AnEmbeddedEntryOpenedWithCloseOnDisconnectEndsTheAppOnceItsSessionCloses()
        {
            var (local, _) = CommandLineTests.MakeEntry();
            var opened = Path.Combine(folder, "opened");
            // The after-connection event creates 'opened' once the embedded RDP session has
            // connected, which is the test's signal to end its helper.
            var entry = new Connection { ID = Guid.NewGuid(), Name = "server01", ConnectionType = ConnectionType.RDPConfigured, Host = "127.0.0.1", OpenEmbedded = true,
                Events = { AfterConnection = new ConnectionEventInfo { EventType = ConnectionEventType.CommandLine, CommandLine = $"touch '{opened}'", WaitForExit = true } } };
            local.SaveConnections(null, [entry]);

            // The shared-memory files present before the start, so the final loop removes only
            // those this run left.
            var memory = Directory.GetFiles("/dev/shm");
            using var process = Start($"/DataSource:{local.ID}", $"/Session:{entry.ID}", "/CloseOnDisconnect");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(opened), 60000));
            // pkill -P matches only children of this app's process with that name, so other
            // processes of that name are left alone.
            Process.Start("pkill", $"-P {process.Id} FreeRDPSandbox").WaitForExit();     // the RDP helper ends: the session closes
            Assert.True(process.WaitForExit(10000));
            // With /CloseOnDisconnect the app ends, with code 0, once its only session closes.
            Assert.Equal(0, process.ExitCode);
            foreach (var left in Directory.GetFiles("/dev/shm").Except(memory))
                File.Delete(left);      // the shared memory that the helper, ended so, did not release
        }

        [Fact]
        public void QuittingTheAppWithSIGTERMClosesItsOpenSession()
        {
            var closed = Path.Combine(folder, "closed");
            // AfterDisconnection creates 'closed' when the session closes.
            using var process = OpenInBrowser(entry => entry.Events.AfterDisconnection = new ConnectionEventInfo { EventType = ConnectionEventType.CommandLine, CommandLine = $"touch {closed}", WaitForExit = true });

            // SIGTERM arrives while the browser session is open; the app must close it before
            // exiting.
            Quit(process);
            Assert.True(process.WaitForExit(10000));
            Assert.Equal(0, process.ExitCode);
            Assert.True(File.Exists(closed));      // its after-disconnect event ran
        }

        [Fact]
        public void AQuitDuringTheStartComesOnceTheCommandLineOpenedItsEntryAndClosesIt()
        {
            var (waiting, go, closed) = (Path.Combine(folder, "waiting"), Path.Combine(folder, "go"), Path.Combine(folder, "closed"));
            // The before-connection event creates 'waiting' then blocks until 'go' exists;
            // OpenInBrowser waits for 'waiting', so the quit arrives while the start is still
            // opening the entry.
            using var process = OpenInBrowser(entry => (entry.Events.BeforeConnection, entry.Events.AfterDisconnection) = (
                new ConnectionEventInfo { EventType = ConnectionEventType.CommandLine, CommandLine = $"touch '{waiting}'; while [ ! -f '{go}' ]; do sleep 0.1; done", WaitForExit = true },
                new ConnectionEventInfo { EventType = ConnectionEventType.CommandLine, CommandLine = $"touch '{closed}'", WaitForExit = true }), waiting);

            // SIGTERM while the before-connection event blocks; releasing it afterwards lets the
            // open finish, and the app must then close the entry, which runs its
            // after-disconnection event.
            Quit(process);
            File.WriteAllText(go, string.Empty);
            Assert.True(process.WaitForExit(10000));
            Assert.Equal(0, process.ExitCode);
            Assert.True(File.Exists(closed));
        }

        [Fact]
        public void ContinueAndRememberOfTheRiskyEventsQuestionIsKeptForTheNextStart()
        {
            var (local, entry) = CommandLineTests.MakeEntry();
            // AlwaysPrompt together with a before-connection command line makes opening the entry
            // ask the risky-events question.
            OptionManager.Options.SessionRiskyEvents = RiskyEvents.AlwaysPrompt;
            OptionManager.SaveOptions(true);
            entry.Events.BeforeConnection = new ConnectionEventInfo { EventType = ConnectionEventType.CommandLine, CommandLine = "true", WaitForExit = true };
            local.SaveConnections(null, [entry]);
            string[] args = [$"/DataSource:{local.ID}", $"/Session:{entry.ID}"];

            // The first run asks and stores its answer in the options, so the second run, with the
            // same arguments, opens without asking.
            Assert.Contains("Question: ", Run(args).Item2);         // answered with its default, continue and remember
            Assert.DoesNotContain("Question: ", Run(args).Item2);
        }

        [Fact]
        public void TheStartChecksTheFeedForUpdatesWhenItsOptionIsOn()
        {
            // The local server answers every request with the same RSS feed.
            using var feed = new LocalServer((request, body) => (200, "<rss version=\"2.0\"><channel><title>RDM</title></channel></rss>"));
            // {0} in the URL becomes the feed's name; the recorded requests show it as
            // RemoteDesktopManager.
            Environment.SetEnvironmentVariable("RDM_UPDATE_FEED_URL", feed.Url + "/{0}.xml");
            CommandLineTests.MakeEntry();
            OptionManager.Options.CheckForUpdateAtStartup = false;
            OptionManager.SaveOptions(true);
            // With the option off the app runs five seconds without reading the feed, then is
            // quit.
            using (var off = Start())
            {
                Assert.False(off.WaitForExit(5000));
                Quit(off);
                off.WaitForExit();
            }

            Assert.Empty(feed.Requests);
            OptionManager.Options.CheckForUpdateAtStartup = true;
            OptionManager.SaveOptions(true);
            using var on = Start();
            // One check: it reads the feed for the newest version, then for the update's information.
            SpinWait.SpinUntil(() => feed.Requests.Count == 2, 30000);
            Quit(on);
            on.WaitForExit();
            Assert.Equal(["GET /RemoteDesktopManager.xml ", "GET /RemoteDesktopManager.xml "], feed.Requests);
        }

        [Fact]
        public void AnAppWhoseOptionsItsPasswordEncryptsStartsLockedAndOnlyItsPasswordAndCodeOpenItsEntries()
        {
            var (local, entry) = CommandLineTests.MakeEntry();
            // The options are encrypted with the application password, so the app starts locked
            // and reads the password and then the authenticator code from standard input.
            OptionManager.Options.ApplicationPasswordEncrypt = true;
            LockManager.SaveApplicationLogon("s3cret");
            LockManager.GoogleAuthenticatorKey = "JBSWY3DPEHPK3PXP";
            OptionManager.SaveOptions(true);
            OptionManager.SaveOptionsSensitive();
            // OtpNet computes codes from the same base32 key the app keeps, so the test can type a
            // valid code.
            var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(LockManager.GoogleAuthenticatorKey));
            string[] args = [$"/DataSource:{local.ID}", $"/Session:{entry.ID}"];
            try
            {
                // A wrong password keeps the app locked; the run is killed after three seconds.
                Assert.DoesNotContain("Opening session", Run("wrong\n", true, args).Item2);
                // The right password with the code for five minutes ahead does not match the
                // current time step, so the app stays locked.
                Assert.DoesNotContain("Opening session", Run($"s3cret\n{totp.ComputeTotp(DateTime.UtcNow.AddMinutes(5))}\n", true, args).Item2);
                // The password and the current code unlock it, and the command line then opens the
                // entry.
                Assert.Contains("Opening session intranet...", Run($"s3cret\n{totp.ComputeTotp()}\n", false, args).Item2);
            }
            finally
            {
                // The key and logon are cleared so later tests do not start locked.
                LockManager.GoogleAuthenticatorKey = null;
                LockManager.ClearApplicationLogon();
            }
        }

        [Fact]
        public void AQuitWhileTheLockScreenAsksForThePasswordEndsTheAppStillLocked()
        {
            CommandLineTests.MakeEntry();
            OptionManager.Options.ApplicationPasswordEncrypt = true;
            LockManager.SaveApplicationLogon("s3cret");
            OptionManager.SaveOptions(true);
            OptionManager.SaveOptionsSensitive();
            // The option files' bytes before the run, backups left out, so the end can show that
            // quitting rewrote none of them.
            var options = Directory.GetFiles(Path.Combine(folder, "config", "Remote Desktop Manager"), "RemoteDesktopManager.*").Where(f => !f.EndsWith(".bak")).ToDictionary(f => f, File.ReadAllBytes);
            try
            {
                using var process = Start(true);
                // The prompt goes to standard error; reading lines until one starts with
                // "Password:" makes sure the app is at the lock screen before the quit. The loop
                // also ends at end of stream.
                while (process.StandardError.ReadLine() is { } line && !line.StartsWith("Password:"))
                {
                }

                Quit(process);
                Assert.True(process.WaitForExit(5000));     // its standard input is still open, nothing typed
                Assert.Equal(0, process.ExitCode);
                // Each option file is byte for byte as it was.
                Assert.All(options, file => Assert.Equal(file.Value, File.ReadAllBytes(file.Key)));
            }
            finally
            {
                LockManager.ClearApplicationLogon();
            }
        }
    }
}
