using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.VPNUtil;
using Foundation;

namespace Daldevel.Tests
{
    // 006 VPNs: an entry's VPN opened before its session and closed after, through Tunnelblick (driven by AppleScript,
    // which the test answers) and the Mac's VPN services.
    [Collection("App state")]
    public class VPNTests : DataFolderTests
    {
        private readonly RemoteDesktopManager.ConnectionEngine engine = new RemoteDesktopManager.Engine.ConnectionEngine();

        public VPNTests()
        {
            EngineCurrencyManager.CurrentEngine = engine;
            NSAppleScript.Executed.Clear();
            NSAppleScript.Reply = null;
        }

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
            NSAppleScript.Reply = script => NSAppleEventDescriptor.FromBoolean(true);
            var connection = Entry(VPNApplication.Tunnelblick, "Office \"HQ\"");

            var result = VPNManager.OpenVPN(engine, connection);

            Assert.True(result.Opened);
            Assert.Equal("tell application \"Tunnelblick\" to connect \"Office \\\"HQ\\\"\"", Assert.Single(NSAppleScript.Executed));
            Assert.True(VPNManager.CloseVPN(engine, connection));
            Assert.Equal("tell application \"Tunnelblick\" to disconnect \"Office \\\"HQ\\\"\"", NSAppleScript.Executed[1]);
        }

        [Fact]
        public void AVPNThatFailsToOpenGivesNoResult()
        {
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

            Assert.True(VPNManager.CloseVPN(engine, first));
            Assert.DoesNotContain(NSAppleScript.Executed, s => s.Contains("disconnect"));
            Assert.True(VPNManager.CloseVPN(engine, second));
            Assert.Contains(NSAppleScript.Executed, s => s.Contains("disconnect"));
        }

        [Fact]
        public void AMacVPNServiceIsStartedAndStopped()
        {
            var service = new ACNEService("Work");
            ACNEServicesManager.SharedNEServicesManager.NEServices = [service];
            var connection = Entry(VPNApplication.Apple, "Work");

            Assert.True(VPNManager.OpenVPN(engine, connection).Opened);
            Assert.True(service.Connected);
            Assert.True(VPNManager.CloseVPN(engine, connection));
            Assert.False(service.Connected);
            Assert.Null(VPNManager.OpenVPN(engine, Entry(VPNApplication.Apple, "Home")));
        }

        [Fact]
        public void AVPNPickedFromAListThatNobodyAnswersCancelsTheSession()
        {
            Assert.Throws<UserCancelConnectionException>(() => VPNManager.SelectVPNFromList(engine, "server", null, false, null));
        }
    }
}
