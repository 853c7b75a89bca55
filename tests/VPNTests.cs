/*
 * Drives VPNManager and the VPN add-ons with a new engine per test. AppleScript calls are recorded
 * in NSAppleScript.Executed and answered by NSAppleScript.Reply, both static and cleared by the
 * constructor; with no reply a script fails. Mac VPN services come from ACNEServicesManager,
 * dialogs run in a headless Avalonia session and are answered by a window handler, and add-ons
 * that read $HOME are made with the test folder as home so their files land there.
 */
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.VPNUtil;
using Foundation;
using Newtonsoft.Json.Linq;

namespace Daldevel.Tests
{
    // 006 VPNs: an entry's VPN opened before its session and closed after, through Tunnelblick and the VPN add-ons
    // (driven by AppleScript, which the test answers) and the Mac's VPN services; a custom AppleScript batch action.
    [Collection("App state")]
    public class VPNTests : DataFolderTests
    {
        /// <summary>
        /// One engine per test instance, made the current engine in the constructor.
        /// </summary>
        private readonly RemoteDesktopManager.ConnectionEngine engine = new RemoteDesktopManager.Engine.ConnectionEngine();

        public VPNTests()
        {
            EngineCurrencyManager.CurrentEngine = engine;
            // The recorded scripts and the reply are static, so each test clears them first.
            NSAppleScript.Executed.Clear();
            NSAppleScript.Reply = null;
        }

        /// <summary>
        /// An entry named "server" whose VPN uses the given application, VPN name and optional
        /// group.
        /// </summary>
        private static Connection Entry(VPNApplication application, string vpnName, string group = null)
        {
            var connection = new Connection { Name = "server" };
            connection.VPN.Application = application;
            connection.VPN.Name = vpnName;
            connection.VPN.VPNGroupName = group;
            return connection;
        }

        [Fact]
        public void ATunnelblickVPNOpensBeforeTheSessionAndClosesAfter()
        {
            // Every script answers true, which counts as success.
            NSAppleScript.Reply = script => NSAppleEventDescriptor.FromBoolean(true);
            var connection = Entry(VPNApplication.Tunnelblick, "Office \"HQ\"");

            var result = VPNManager.OpenVPN(engine, connection);

            Assert.True(result.Opened);
            // Quotes in the VPN name are escaped with backslashes inside the AppleScript string.
            Assert.Equal("tell application \"Tunnelblick\" to connect \"Office \\\"HQ\\\"\"", Assert.Single(NSAppleScript.Executed));
            Assert.True(VPNManager.CloseVPN(engine, connection));
            Assert.Equal("tell application \"Tunnelblick\" to disconnect \"Office \\\"HQ\\\"\"", NSAppleScript.Executed[1]);
        }

        [Fact]
        public void AVPNThatFailsToOpenGivesNoResult()
        {
            // With no reply the Tunnelblick script fails, and Cisco can't be opened here at all,
            // so both give null.
            Assert.Null(VPNManager.OpenVPN(engine, Entry(VPNApplication.Tunnelblick, "Office")));
            Assert.Null(VPNManager.OpenVPN(engine, Entry(VPNApplication.Cisco, "Office")));
            Assert.False(VPNManager.SupportOpen(engine, Entry(VPNApplication.Cisco, "Office")));
        }

        [Fact]
        public void EntriesOfOneVPNGroupShareTheVPNUntilTheLastCloses()
        {
            NSAppleScript.Reply = script => NSAppleEventDescriptor.FromBoolean(true);
            var first = Entry(VPNApplication.Tunnelblick, "Office", "office");
            var second = Entry(VPNApplication.Tunnelblick, "Office", "office");
            VPNManager.OpenVPN(engine, first);
            VPNManager.OpenVPN(engine, second);

            // Closing the first of two entries in the group returns true but sends no disconnect;
            // only the last close disconnects.
            Assert.True(VPNManager.CloseVPN(engine, first));
            Assert.DoesNotContain(NSAppleScript.Executed, s => s.Contains("disconnect"));
            Assert.True(VPNManager.CloseVPN(engine, second));
            Assert.Contains(NSAppleScript.Executed, s => s.Contains("disconnect"));
        }

        [Fact]
        public void AMacVPNServiceIsStartedAndStopped()
        {
            var service = new ACNEService("Work");
            // The Mac's service list holds only "Work", so an entry naming "Home" finds no
            // service.
            ACNEServicesManager.SharedNEServicesManager.NEServices = [service];
            var connection = Entry(VPNApplication.Apple, "Work");

            Assert.True(VPNManager.OpenVPN(engine, connection).Opened);
            Assert.True(service.Connected);
            Assert.True(VPNManager.CloseVPN(engine, connection));
            Assert.False(service.Connected);
            Assert.Null(VPNManager.OpenVPN(engine, Entry(VPNApplication.Apple, "Home")));
        }

        /// <summary>
        /// Application type the headless session starts, with the Fluent theme applied.
        /// </summary>
        private sealed class DialogApp : Avalonia.Application
        {
            public override void Initialize() => Styles.Add(new Avalonia.Themes.Fluent.FluentTheme());
        }

        // Runs the call with the app's windows shown (headless); when a dialog opens, the user picks its second item
        // and presses the button.
        private static T WithDialogAnswered<T>(string button, Func<T> call)
        {
            // Windows open in a headless session, with no screen needed.
            using var session = HeadlessUnitTestSession.StartNew(typeof(DialogApp));
            return session.Dispatch(() =>
            {
                // The handler posts to the UI thread so it acts after the window has opened;
                // disposing the subscription removes it when the call returns.
                using var opened = Window.WindowOpenedEvent.AddClassHandler<Window>((window, args) => Dispatcher.UIThread.Post(() =>
                {
                    // The dialog must hold exactly one list box and one button with the given
                    // text, or Single throws.
                    window.GetLogicalDescendants().OfType<ListBox>().Single().SelectedIndex = 1;
                    window.GetLogicalDescendants().OfType<Button>().Single(b => (string)b.Content == button).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }));
                // The call runs on the session's dispatcher, and its result is taken
                // synchronously.
                return call();
            }, CancellationToken.None).GetAwaiter().GetResult();
        }

        [Fact]
        public void AVPNIsPickedFromTheListInItsDialog()
        {
            var (office, home) = (new Connection { Name = "Office", ConnectionType = ConnectionType.VPN }, new Connection { Name = "Home", ConnectionType = ConnectionType.VPN });
            engine.Connections.AddRange([office, home]);

            // Index 1 is "Home", so OK returns it; Cancel, or no UI session at all, throws
            // UserCancelConnectionException.
            Assert.Same(home, WithDialogAnswered("OK", () => VPNManager.SelectVPNFromList(engine, "server", null, false, null)));
            Assert.Throws<UserCancelConnectionException>(() => WithDialogAnswered("Cancel", () => VPNManager.SelectVPNFromList(engine, "server", null, false, null)));
            Assert.Throws<UserCancelConnectionException>(() => VPNManager.SelectVPNFromList(engine, "server", null, false, null));
        }

        // An add-on that reads $HOME when it is made, made with the test's folder as $HOME.
        private T AtHome<T>(Func<T> create)
        {
            // The previous HOME is restored in finally, even when create throws.
            var home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", folder);
            try
            {
                return create();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        private static Connection AddOnEntry(string addOnID, string settings)
        {
            var connection = Entry(VPNApplication.AddOn, null);
            // The ID is parsed as a Guid, so an invalid ID throws here.
            connection.VPN.ApplicationSubType = new Guid(addOnID).ToString();
            connection.VPN.AddOn.Properties = settings;
            return connection;
        }

        [Fact]
        public void AnOpenVPNEntryIsWrittenAsATunnelblickConfigurationAndConnected()
        {
            AddOnTests.Install(folder, "Tunnelblick", "Tunnelblick");
            Stubs.ApplicationServices.ProcessTrusted = true;
            var addOn = AtHome(() => new OpenVPNAddOn());
            var configuration = new OpenVPNConfiguration { Name = "Office", Protocol = "udp", PersistKey = true, AuthUserName = "alice", CAFileName = "ca.crt", CAFileData = [1, 2] };
            configuration.HostConfigurations.Add(new OpenVPNConnection("127.0.0.1", 1194));
            // SetPassword returns the settings with the password stored in them.
            var settings = addOn.SetPassword(configuration.ToXml(), "s3cret", null);

            // Open gives null here yet still writes the configuration and runs the connect scripts
            // checked below.
            Assert.Null(addOn.Open(engine, settings, null, null));

            // The bundle sits under the test folder's Library, and its name is the one Tunnelblick
            // is told to connect.
            var resources = Path.Combine(folder, "Library/Application Support/Tunnelblick/Configurations/Remote Desktop Manager - Office Test.tblk/Contents/Resources");
            // Only the options set are written: client, the remote host and port, protocol,
            // persist-key, and the CA file by name.
            Assert.Equal(["client", "remote 127.0.0.1 1194", "proto udp", "persist-key", "ca \"ca.crt\""], File.ReadAllLines(Path.Combine(resources, "config.ovpn")));
            Assert.Equal([1, 2], File.ReadAllBytes(Path.Combine(resources, "ca.crt")));
            // A key for the configuration is added to Tunnelblick's preferences plist.
            Assert.Contains("Remote Desktop Manager - Office Test-skipWarningAboutDownroot", File.ReadAllText(Path.Combine(folder, "Library/Preferences/net.tunnelblick.tunnelblick.plist")));
            Assert.Contains(NSAppleScript.Executed, s => s == "tell application \"Tunnelblick\" to connect \"Remote Desktop Manager - Office Test\"");
            // The user name and password are passed in a script of their own.
            Assert.Contains(NSAppleScript.Executed, s => s.Contains("to \"alice\"") && s.Contains("to \"s3cret\""));
            // Importing the written file gives back the same host.
            Assert.Equal("127.0.0.1", OpenVPNHelper.Import(Path.Combine(resources, "config.ovpn")).HostConfigurations[0].Host);

            File.WriteAllText(Path.Combine(folder, "ta.key"), "key");
            File.WriteAllText(Path.Combine(folder, "tls.ovpn"), "client\nremote 127.0.0.1 1194\ntls-auth ta.key\n");    // no key direction
            // A tls-auth line like this one imports as TLSType 2.
            Assert.Equal(2, OpenVPNHelper.Import(Path.Combine(folder, "tls.ovpn")).TLSType);
        }

        [Fact]
        public void AnAddOnKeepsItsPasswordEncryptedInItsSettings()
        {
            var addOn = new OpenVPNAddOn();
            var settings = addOn.SetPassword(new OpenVPNConfiguration { AuthStoreCredentials = true }.ToXml(), "s3cret", null);

            // The password is not kept in plain text, yet GetPassword recovers it.
            Assert.DoesNotContain("s3cret", settings);
            Assert.Equal("s3cret", addOn.GetPassword(settings, null));
        }

        [Fact]
        public void AnEntryOfAnAddOnThatTheAppLacksIsMissingItsAddOn()
        {
            var service = new RemoteDesktopManager.Services.AddOnService();
            // The entry type descriptors must be non-empty before the add-on lookups below.
            Assert.NotEmpty(ConnectionTypeManager.Descriptors);

            // The Viscosity and VMware VMRC add-ons are known; a random GUID, as a VPN add-on or
            // as an entry sub type, is missing.
            Assert.False(service.IsMissingAddOn(engine, AddOnEntry(ViscosityAddOn.ADDON_ID, null)));
            Assert.False(service.IsMissingAddOn(engine, new Connection { ConnectionType = ConnectionType.AddOn, ConnectionSubType = new Guid(VMwareVmrcAddOn.ADDON_ID).ToString() }));
            Assert.True(service.IsMissingAddOn(engine, new Connection { ConnectionType = ConnectionType.AddOn, ConnectionSubType = Guid.NewGuid().ToString() }));
            Assert.True(service.IsMissingAddOn(engine, AddOnEntry(Guid.NewGuid().ToString(), null)));
            Assert.Equal("OpenVPN", service.AddOnName(OpenVPNAddOn.ADDON_ID));
        }

        [Fact]
        public void AViscosityVPNOpensAndClosesItsConnection()
        {
            Assert.NotEmpty(ConnectionTypeManager.Descriptors);
            NSAppleScript.Reply = script => NSAppleEventDescriptor.FromBoolean(true);
            var connection = AddOnEntry(ViscosityAddOn.ADDON_ID, new ViscosityConfiguration { ConnectionName = "Office" }.ToXml());

            Assert.True(VPNManager.OpenVPN(engine, connection).Opened);
            Assert.Contains("tell application \"Viscosity\" to connect \"Office\"", NSAppleScript.Executed[0]);
            Assert.True(VPNManager.CloseVPN(engine, connection));
            Assert.Contains("tell application \"Viscosity\" to disconnect \"Office\"", NSAppleScript.Executed[1]);
        }

        [Fact]
        public void OpenVPNConnectConnectsTheProfileItsSettingsFindAndFailsWithoutIt()
        {
            // Install gives the file that receives the launched app's arguments, read back below.
            var output = AddOnTests.Install(folder, "OpenVPN Connect", "OpenVPN Connect");
            // The profile list is JSON text nested twice: status is a string inside root, and root
            // is a string under "persist:root" in conf.json.
            var status = new JObject { ["profiles"] = new JObject { ["p1"] = new JObject { ["id"] = "p1", ["profileDisplayName"] = "Office", ["filePath"] = "/office.ovpn" } } };
            var root = new JObject { ["status"] = status.ToString() };
            Directory.CreateDirectory(Path.Combine(folder, "Library/Application Support/OpenVPN Connect/data"));
            File.WriteAllText(Path.Combine(folder, "Library/Application Support/OpenVPN Connect/data/conf.json"), new JObject { ["persist:root"] = root.ToString() }.ToString());
            var opener = AtHome(() => new OpenVPNConnectAddOnOpener());

            // "Office" is found by display name, giving id p1 for --connect-shortcut; Minimized
            // adds --minimize first.
            var result = opener.Open(engine, new OpenVPNConnectConfiguration { ProfileName = "Office", Minimized = true }.ToXml(), null, new Connection());

            // Waits for the launched app so its output file is complete.
            result.Process.WaitForExit();
            Assert.Equal("--minimize --connect-shortcut=p1", File.ReadAllText(output).Trim());
            // A path profile whose file doesn't exist gives null.
            Assert.Null(opener.Open(engine, new OpenVPNConnectConfiguration { ProfileName = "Home", ProfileType = OpenVPNConnectProfileType.Path, ProfilePath = "/none.ovpn" }.ToXml(), null, new Connection()));

            var profile = Path.Combine(folder, "my home.ovpn");              // a file not imported yet: imported first
            File.WriteAllText(profile, "client");
            // The app script is replaced by one that brackets each argument, showing a path with a
            // space stays one argument.
            File.WriteAllText(Path.Combine(folder, "OpenVPN Connect.app/Contents/MacOS/OpenVPN Connect"), $"#!/bin/sh\nprintf '[%s]' \"$@\" >> '{output}'\n");
            opener.Open(engine, new OpenVPNConnectConfiguration { ProfileName = "Home", ProfileType = OpenVPNConnectProfileType.Path, ProfilePath = profile }.ToXml(), null, new Connection());
            // The import carries the file path and the profile name.
            Assert.Contains($"[--import-profile={profile}][--name=Home]", File.ReadAllText(output));
        }

        [Fact]
        public void ACustomAppleScriptRunsOnAnEntryAndReportsItsOutputOrItsError()
        {
            var action = new BatchActionCustomAppleScript { Engine = engine };
            var entry = new Connection();
            var parameter = new BatchActionCustomAppleScript.BatchActionCustomAppleScriptParameter { Script = "return name of _connection" };
            // The script returns a list of two strings, which the message shows in AppleScript
            // list form.
            NSAppleScript.Reply = script => NSAppleEventDescriptor.FromList(NSAppleEventDescriptor.FromString("a"), NSAppleEventDescriptor.FromString("b"));

            var result = action.Execute(entry, parameter);

            Assert.Equal((BatchActionResultStatus.Success, " { \"a\", \"b\" } "), (result.Status, result.Message.TrimEnd('\r', '\n')));
            // The user's script runs after a line that binds _connection to the entry by its ID.
            Assert.StartsWith($"set _connection to entry id \"{entry.ID}\"", NSAppleScript.Executed[0]);
            NSAppleScript.Reply = null;
            // With no reply, the error text becomes the message.
            Assert.StartsWith("error AppleScript does not run here.", action.Execute(entry, parameter).Message);
            // A parameter of the base type fails the action.
            Assert.Equal(BatchActionResultStatus.OperationFailed, action.Execute(entry, new BatchActionParameter()).Status);
            entry.Security.RoleOverride = SecurityRoleOverride.ForceOff;
            // A ForceOff role override on the entry blocks the action.
            Assert.False(action.CanExecute(entry, parameter));
        }
    }
}
