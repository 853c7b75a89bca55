/*
 * Checks that the add-on connectors start an outside application with arguments built from an
 * entry's settings, and start nothing when that application is absent. Install writes a shell
 * script into an application bundle under the test folder and registers the folder with the
 * workspace, so a connector's lookup finds it. The script appends each start's arguments to a
 * file. Run waits for the started process and reads that file back, so each assertion compares the
 * exact arguments the connector passed.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using RemoteDesktopManager.AddOn;
using Services.AddOn;

namespace Daldevel.Tests
{
    // 006 add-ons: the connectors start an outside application (here a script that records its arguments) for an entry.
    [Collection("App state")]
    public class AddOnTests : DataFolderTests
    {
        // Installs "<name>.app" in the folder, whose program adds the arguments of each start to a file, a line each; returns that file.
        internal static string Install(string folder, string application, string executable)
        {
            // The script must sit at name.app/Contents/MacOS/executable, the bundle layout the
            // workspace searches.
            var program = Path.Combine(folder, application + ".app", "Contents", "MacOS", executable);
            var output = Path.Combine(folder, executable + ".args");
            Directory.CreateDirectory(Path.GetDirectoryName(program));
            // The script echoes every argument, space-separated, onto one appended line; the
            // single quotes keep a space in the test folder path from splitting it.
            File.WriteAllText(program, $"#!/bin/sh\necho \"$@\" >> '{output}'\n");
            // Without the execute bit the script could not be started as a program.
            File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            AppKit.NSWorkspace.SharedWorkspace.ApplicationDirectories.Add(folder);
            return output;
        }

        private string Install(string application, string executable) => Install(folder, application, executable);

        internal static string Run(ExternalConnectionAddOnResult result, string output)
        {
            // The script writes the file in its own process, so reading before it exits could miss
            // the line.
            result.Process.WaitForExit();
            // Trim drops echo's trailing newline before the comparison.
            return File.ReadAllText(output).Trim();
        }

        [Fact]
        public void AConnectorStartsItsApplicationWithTheEntrysArguments()
        {
            var output = Install("x2goclient", "x2goclient");
            var settings = new X2GoConfiguration { SessionID = "s1", UserName = "alice", CloseOnDisconnect = true }.ToXml();

            // Each set option becomes one switch, in the order session, user, close on disconnect.
            Assert.Equal("--sessionid=s1 --user=alice --close-disconnect", Run(new X2GoAddOnConnector().ConnectExternal(settings, new Connection()), output));
        }

        [Fact]
        public void ASwitchThatCarriesItsPrefixKeepsItAndTheConnectionIsOneValue()
        {
            var output = Install("DBeaver", "dbeaver");
            var settings = new DBeaverConfiguration { ConnectToDatabase = true, Driver = "postgres", HostName = "127.0.0.1", Port = 5432, ShowSplashScreen = true }.ToXml();

            // ShowSplashScreen adds no argument here, and driver, host and port are joined by bars
            // into the single value after -con.
            Assert.Equal("-con driver=postgres|host=127.0.0.1|port=5432", Run(new DBeaverAddOnConnector().ConnectExternal(settings, new Connection()), output));
        }

        [Fact]
        public void ZocOpensAnSSHSessionWhoseUserAndPasswordWithASpaceAreOneArgument()
        {
            var output = Install("zoc9", "zoc9");
            // The script is rewritten to print one argument per line, which shows whether the
            // password's space splits the SSH target into two arguments.
            File.WriteAllText(Path.Combine(folder, "zoc9.app", "Contents", "MacOS", "zoc9"), $"#!/bin/sh\nprintf '%s\\n' \"$@\" >> '{output}'\n");   // an argument a line
            var settings = new ZocTerminalConfiguration { Mode = ZocTerminalMode.SSH, HostName = "web01", UserName = "alice", Password = "correct horse", Tabbed = true }.ToXml();

            // Two lines mean exactly two arguments: the whole SSH target and the tabbed switch.
            Assert.Equal("/SSH:alice:correct horse@web01\n/TABBED", Run(new ZocTerminalAddOnConnector().ConnectExternal(settings, new Connection()), output));
        }

        [Fact]
        public void AnApplicationThatIsNotInstalledStartsNothing()
        {
            // With nothing installed the connector returns null rather than a result.
            Assert.Null(new ZocTerminalAddOnConnector().ConnectExternal(null, new Connection()));
            // A bundle with the right name but a differently named executable still counts as not
            // installed.
            Install("zoc9", "other");
            Assert.Null(new ZocTerminalAddOnConnector().ConnectExternal(null, new Connection()));
        }

        [Fact]
        public void TheNoMachineAddOnThatTheAppCreatedOpensTheProfileOfItsSettings()
        {
            var output = Install("NoMachine", "nxplayer");
            var profile = Path.Combine(folder, "office.nxs");
            File.WriteAllText(profile, "<NXClientSettings/>");
            // The add-on is taken from the connection type registry by its ID, the way the app
            // finds it.
            var descriptor = (AddOnConnectionTypeDescriptor)ConnectionTypeManager.Find(EntryTypeTests.Engine(), ConnectionType.AddOn, new Guid(NoMachineAddOn.ADDON_ID).ToString());
            var addOn = (NoMachineAddOn)descriptor.SessionAddOn;

            var process = addOn.ConnectExternal(new NoMachineConfiguration { Profile = profile }.ToXml());

            process.WaitForExit();
            Assert.Equal(profile, File.ReadAllText(output).Trim());
            // A profile file that does not exist makes the add-on start nothing.
            Assert.Null(addOn.ConnectExternal(new NoMachineConfiguration { Profile = profile + ".old" }.ToXml()));
        }
    }
}
