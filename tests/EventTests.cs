/*
 * Runs entries' session events against real local resources. Shell commands and scripts write
 * files into the test folder, loopback TCP and UDP sockets stand in for the machine to wake and
 * the ports to knock, and the system pasteboard receives copied text. The constructor resets the
 * static policy and options before each test. The same operations are called through both
 * EventService and EventManager, and results are read from those files, sockets and the stored
 * option lists.
 */
using System.Net;
using System.Net.Sockets;
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // An entry's events before and after its session: scripts, Wake-on-LAN, port knocking, messages, and the rules
    // that let them run.
    [Collection("App state")]
    public class EventTests : DataFolderTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh engine from
        /// the entry type tests' helper.
        /// </summary>
        readonly RemoteDesktopManager.ConnectionEngine engine = EntryTypeTests.Engine();

        /// <summary>
        /// Policy and options are static and shared by the collection; the risk-level test below
        /// changes both, so each test starts by resetting them.
        /// </summary>
        public EventTests()
        {
            PolicyManager.Policy = new ApplicationPolicy();
            OptionManager.Options.SessionRiskyEvents = 0;
            OptionManager.Options.DisableAllEvents = false;
        }

        /// <summary>
        /// A plain entry whose only event is a command run before connecting; WaitForExit makes the
        /// event wait for the command to end.
        /// </summary>
        Connection Entry(string command) => new Connection
        {
            Name = "server01", Host = "127.0.0.1",
            Events = { BeforeConnection = { EventType = ConnectionEventType.CommandLine, CommandLine = command, WaitForExit = true } }
        };

        [Fact]
        public void BeforeConnectingTheScriptRunsTheMachineIsWokenAndItsPortsKnocked()
        {
            // Port 0 lets the system pick free ports: the first listener stands for the entry's
            // session port, the second for the port to knock.
            var session = new TcpListener(IPAddress.Loopback, 0);
            var knocked = new TcpListener(IPAddress.Loopback, 0);
            session.Start();
            knocked.Start();
            using var wol = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // The Wake-on-LAN packet goes to the address in this variable, here a loopback UDP
            // socket, so the test can receive it.
            Environment.SetEnvironmentVariable("RDM_WAKE_ON_LAN_ADDRESS", wol.Client.LocalEndPoint.ToString());
            var entry = Entry($"echo ran > '{folder}/before.txt'");
            entry.HostPort = ((IPEndPoint)session.LocalEndpoint).Port;
            entry.MetaInformation.MAC = "00:11:22:33:44:55";
            entry.Events.BeforeConnectionPowerOnMode = BeforeConnectionPowerOnMode.WakeOnLAN;
            entry.Events.BeforeConnectionPortKnocks = [new PortKnock { Port = ((IPEndPoint)knocked.LocalEndpoint).Port }];

            Assert.True(new EventService().ExecuteOnBeforeConnect(engine, entry, null));

            Assert.Equal("ran\n", File.ReadAllText(Path.Combine(folder, "before.txt")));
            IPEndPoint from = null;
            // A magic packet is six 0xFF bytes followed by the MAC repeated 16 times: 6 + 16 × 6 =
            // 102 bytes.
            Assert.Equal(102, wol.Receive(ref from).Length);
            // Pending shows that a connection attempt reached the knocked port.
            Assert.True(knocked.Pending());

            // With the session listener stopped, the port scan after waking, limited to 100, finds
            // nothing listening, so the event fails.
            session.Stop();
            entry.Events.BeforeConnectionWOLPortScanTimeout = 100;
            Assert.False(EventManager.ExecuteOnBeforeConnect(engine, entry, null));   // woken, but its port does not answer
            knocked.Stop();
        }

        [Fact]
        public void AfterConnectingAndDisconnectingTheirEventsRun()
        {
            var entry = new Connection { Name = "server01", Host = "127.0.0.1" };
            // %HOME% is expanded from the environment before the text is copied, as the pasteboard
            // check at the end shows.
            entry.Events.AfterConnection = new ConnectionEventInfo { EventType = ConnectionEventType.CopyToClipboard, CopyToClipboard = "%HOME%" };
            entry.Events.AfterDisconnection = new ConnectionEventInfo { EventType = ConnectionEventType.ScriptFile, ScriptFileName = $"'{folder}/after.sh'", WaitForExit = true };
            File.WriteAllText(Path.Combine(folder, "after.sh"), $"#!/bin/sh\necho done > '{folder}/after.txt'");
            // The script is run directly, so it must be executable.
            File.SetUnixFileMode(Path.Combine(folder, "after.sh"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            using var knocked = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // A UDP knock is sent with no payload, which the empty datagram received at the end
            // confirms.
            entry.Events.AfterDisconnectionPortKnocks = [new PortKnock { Port = ((IPEndPoint)knocked.Client.LocalEndPoint).Port, Protocol = PortKnockProtocol.UDP }];

            Assert.True(new EventService().ExecuteOnAfterConnect(engine, entry));
            // The disconnect step uses the current engine, so it is set only for that call and
            // cleared afterwards for later tests.
            EngineCurrencyManager.CurrentEngine = engine;                                 // the data source in use
            Assert.True(EventManager.ExecuteOnAfterDisconnect(engine, entry, new RemoteDesktopManager.ConnectionWatcher()));
            EngineCurrencyManager.CurrentEngine = null;

            Assert.Equal(Environment.GetEnvironmentVariable("HOME"), NSPasteboard.GeneralPasteboard.GetStringForType(NSPasteboard.NSPasteboardTypeString));
            Assert.Equal("done\n", File.ReadAllText(Path.Combine(folder, "after.txt")));
            IPEndPoint from = null;
            // Receive blocks until the knock arrives.
            Assert.Empty(knocked.Receive(ref from));
        }

        [Fact]
        public void EventsDisabledByPolicyOrRiskLevelDoNotRun()
        {
            var entry = Entry($"touch '{folder}/ran'");

            // A policy forcing all session events off makes the risky-events setting
            // AlwaysDisable, yet connecting still goes ahead, as the true result shows.
            PolicyManager.Policy.ForceDisableAllSessionEvents = true;
            Assert.Equal(RiskyEvents.AlwaysDisable, new EventService().RiskyEventsSettings(engine));
            Assert.True(EventManager.ExecuteOnBeforeConnect(engine, entry, null));

            PolicyManager.Policy = new ApplicationPolicy { AllowSyncAllVaultsBackground = 3 };   // a sync policy: the event runs
            Assert.True(EventManager.ExecuteOnBeforeConnect(engine, entry, null));
            Assert.True(File.Exists(Path.Combine(folder, "ran")));
            // The file is removed so the next step can show that the event did not run.
            File.Delete(Path.Combine(folder, "ran"));

            // With SessionEventsExecution set, the risk-level definition applies: the command-line
            // event does not run, yet the call still returns true.
            PolicyManager.Policy = new ApplicationPolicy { SessionEventsExecution = 3 };
            Assert.Equal(RiskyEvents.UseRiskLevelDefinition, EventManager.RiskyEventsSettings(engine));
            Assert.True(EventManager.ExecuteOnBeforeConnect(engine, entry, null));
            Assert.False(File.Exists(Path.Combine(folder, "ran")));

            entry.Events.BeforeConnection.EventType = ConnectionEventType.MessageBox;   // not risky: still runs
            entry.Events.BeforeConnection.PromptMessage = "Maintenance tonight";
            Assert.False(EventManager.ContainsRiskyEvent(entry));
            Assert.True(EventManager.ExecuteOnBeforeConnect(engine, entry, null));
        }

        [Fact]
        public void AScriptStillRunningAtItsTimeoutFailsTheEvent()
        {
            // The command sleeps for longer than its timeout, so the wait gives up first and the
            // event fails.
            var entry = Entry("sleep 5");
            entry.Events.BeforeConnection.Timeout = 1;
            Assert.False(EventManager.ExecuteOnBeforeConnect(engine, entry, null));
        }

        [Fact]
        public void EmbeddedPowerShellScriptsReachPwshAsWrittenWithTheEntrysVariables()
        {
            // A fake pwsh placed first on PATH appends its second argument, the script text, to
            // scripts.txt, each followed by a bar.
            var pwsh = Path.Combine(folder, "pwsh");
            File.WriteAllText(pwsh, "#!/bin/sh\nprintf '%s|' \"$2\" >> \"$(dirname \"$0\")/scripts.txt\"\n");
            File.SetUnixFileMode(pwsh, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                var entry = new Connection { Name = "web \"01\"", Host = "h1", Events = { BeforeConnection = { EventType = ConnectionEventType.EmbeddedPowerShellScript, WaitForExit = true } } };
                // The first script has single and double quotes that must reach pwsh unchanged;
                // the second uses the entry's $RDM variables.
                foreach (var script in new[] { "Write-Output 'it''s \"ok\"'", "Write-Output \"$RDMName on $RDMHost\"" })
                {
                    entry.Events.BeforeConnection.EmbeddedPowerShellScript = script;
                    Assert.True(EventManager.ExecuteOnBeforeConnect(engine, entry, null));
                }

                // The first script arrives as written. The second is prefixed with single-quoted
                // assignments of the entry's name, host and empty user name, plus $connection, so
                // the double quotes in the name survive.
                Assert.Equal("Write-Output 'it''s \"ok\"'|$RDMName='web \"01\"';$RDMHost='h1';$RDMUserName='';$connection=$RDMName;Write-Output \"$RDMName on $RDMHost\"|",
                    File.ReadAllText(Path.Combine(folder, "scripts.txt")));
            }
            finally
            {
                // PATH is restored so the fake pwsh cannot shadow a real one in later tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void TheRiskyEventWarningIsAskedAgainWhenTheEventsChange()
        {
            // With AlwaysPrompt, an entry running a command line counts as risky and needs the
            // security warning.
            OptionManager.Options.SessionRiskyEvents = RiskyEvents.AlwaysPrompt;
            var entry = Entry("true");
            Assert.True(new EventService().ContainsRiskyEvent(entry));

            new EventService().CheckEventSecurityWarning(engine, entry);             // the default answer: continue and remember
            // The answer is remembered as a hash of the entry's events, keyed by the entry's ID.
            var remembered = OptionManager.OptionExtension.EventHash.Single(h => h.ConnectionGuid == entry.ID);
            // Asking again with the same events keeps the very same stored record.
            EventManager.CheckEventSecurityWarning(engine, entry);
            Assert.Same(remembered, OptionManager.OptionExtension.EventHash.Single(h => h.ConnectionGuid == entry.ID));

            // Changing the command changes the hash, so the remembered answer no longer matches
            // the events.
            entry.Events.BeforeConnection.CommandLine = "false";
            EventManager.CheckEventSecurityWarning(engine, entry);
            Assert.NotEqual(remembered.Hash, OptionManager.OptionExtension.EventHash.Single(h => h.ConnectionGuid == entry.ID).Hash);
        }
    }
}
