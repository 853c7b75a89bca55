/*
 * Checks that entries of the current engine and of its user engine are indexed in Spotlight,
 * removed on lock and restored on unlock. It also checks that a Spotlight user activity carrying
 * an entry's ID opens that entry. Indexing is asynchronous, so the test polls the default index.
 */
using CoreSpotlight;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;

namespace Daldevel.Tests
{
    [Collection("App state")]
    public class SpotlightTests : DataFolderTests
    {
        [Fact]
        public void TheEntriesAreIndexedAndOpenedFromSpotlight()
        {
            var engine = EngineCurrencyManager.CurrentEngine = new RemoteDesktopManager.Engine.ConnectionEngine();   // the data source in use
            var server = new Connection { Name = "server01", Group = @"Servers\Paris", ConnectionType = ConnectionType.RDPConfigured, Host = "127.0.0.1" };
            // The group entry is not indexed. Only the server and, below, the user's credential
            // are.
            engine.Connections.AddRange(new[] { server, new Connection { Name = "Servers", ConnectionType = ConnectionType.Group } });
            // The user engine's entries are included only once it is ready.
            engine.UserEngine.IsReady = true;
            engine.UserEngine.Connections.Add(new Connection { Name = "my key", ConnectionType = ConnectionType.Credential });
            var index = CSSearchableIndex.DefaultSearchableIndex;

            SpotlightManager.LoadItemInSpotlight(engine);
            // The wait is up to five seconds for both items.
            SpinWait.SpinUntil(() => index.Items.Length == 2, 5000);

            // Each item's description is the group path, a backslash and the name. Ordinal
            // ordering makes the comparison independent of index order.
            Assert.Equal(new[] { @"Servers\Paris\server01", "my key" }, index.Items.Select(i => i.AttributeSet.ContentDescription).Order(StringComparer.Ordinal));
            Assert.All(index.Items, i => Assert.Equal("com.daldevel.remotedesktopmanager", i.DomainIdentifier));

            SpotlightManager.LockApplication();
            Assert.Empty(index.Items);
            SpotlightManager.UnlockApplication();
            Assert.Equal(2, index.Items.Length);

            // The system hands back the entry that the user picked: the application opens it.
            UIService.ViewMode = ViewMode.Tray;
            // The activity's user info carries the entry ID under the Spotlight identifier key.
            SpotlightManager.ContinueUserActivity(engine, new NSUserActivity("com.apple.corespotlightitem")
            {
                UserInfo = NSDictionary.FromObjectAndKey(new NSString(server.ID.ToString()), new NSString("kCSSearchableItemActivityIdentifier")),
            });
            // Opening from Spotlight is expected to leave tray mode for the standard view.
            Assert.Equal(ViewMode.Standard, UIService.ViewMode);
            Assert.Contains(ConnectionManager.OpenedConnections, r => r.Connection.ID == server.ID);
            // Closing the entry keeps it out of the opened connections seen by later tests.
            ConnectionManager.CloseConnection(engine, server);
        }
    }
}
