/*
 * Checks link tagging, notifications and the OS description. Links on the maker's domain get
 * utm_source, utm_medium and utm_campaign parameters appended while other links pass unchanged,
 * and notifications are read back from the notification center after being posted.
 */
using System.Runtime.InteropServices;
using AppKit;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Services;
using UserNotifications;

namespace Daldevel.Tests
{
    [Collection("App state")]
    public class TrackingTests : DataFolderTests
    {
        [Fact]
        public void TheMakersLinksAreMarkedWithTheirCampaign()
        {
            var tracking = new TrackingService();

            // The default campaign is "application", added after "?" because the link had no
            // query.
            Assert.Equal("https://vendor.example/pricing?utm_source=rdm&utm_medium=macos&utm_campaign=application", tracking.CreateUrl("https://vendor.example/pricing"));
            Assert.Equal("https://example.org/help?a=1", tracking.CreateUrl("https://example.org/help?a=1"));    // not the maker's site

            // An explicit campaign and a utm_id are added after the existing query with "&", and
            // the space in utm_id is percent-encoded as %20.
            tracking.OpenUrl("https://forum.vendor.example/topic?id=4", tracking.CampaignHelp, utmId: "x y");
            Assert.Equal("https://forum.vendor.example/topic?id=4&utm_source=rdm&utm_medium=macos&utm_campaign=help&utm_id=x%20y", NSWorkspace.SharedWorkspace.OpenedUrls.Last().AbsoluteString);
        }

        [Fact]
        public void ANotificationIsShownAndItsActionRun()
        {
            var tray = new TrayNotifierService();
            var clicked = false;

            tray.ShowStatusToolTip("Remote Desktop Manager", "server01 is open", "SessionRDP");
            // The action's delegate has run by the time ExecuteNotificationAction returns, which
            // the clicked check relies on.
            tray.ExecuteNotificationAction(new NotificationAction(() => clicked = true));
            tray.NotifyTrial();     // an unregistered copy, with no trial days

            // The last two delivered notifications are the status tooltip and the trial notice, in
            // that order.
            var shown = UNUserNotificationCenter.Current.DeliveredRequests.TakeLast(2).Select(r => r.Content.Body).ToArray();
            Assert.Equal("server01 is open", shown[0]);
            Assert.StartsWith("Not registered", shown[1]);
            Assert.True(clicked);
        }

        [Fact]
        public void TheSystemIsDescribed()
        {
            Assert.Equal("Mac OS X " + RuntimeInformation.OSDescription, new SystemService().OSInfo);    // no macOS version file on this machine
        }
    }
}
