using System;
using AppKit;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The links to the maker's web site, marked with where in the application they were opened from (campaign parameters).
    /// </summary>
    public static class TrackingManager
    {
        public const string CampaignAbout = "about";
        public const string CampaignCheckUpdate = "check-update";
        public const string CampaignCloud = "cloud";
        public const string CampaignDefault = "application";
        public const string CampaignDVLS = "dvls";
        public const string CampaignEnterpriseOnly = "enterprise-only";
        public const string CampaignHelp = "help";
        public const string CampaignInfo = "info";
        public const string CampaignNone = "";
        public const string CampaignRegistration = "registration";
        public const string CampaignSessionAddOnManager = "session-add-on-manager";
        public const string CampaignSessionScriptToolManager = "session-script-tool-manager";

        public static string CreateUrl(string url)
        {
            return CreateUrl(url, CampaignDefault, null, null, null);
        }

        /// <summary>
        /// The address with the application's tracking code, the campaign and the other parameters given; an address off the
        /// maker's site, or the "none" campaign, is left as it is.
        /// </summary>
        public static string CreateUrl(string url, string campaign, string trackingCode, string utmId, string memberStatus)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(campaign) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Host.EndsWith(ApplicationManager.Descriptor.TrackingWebSite, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            var query = $"utm_source={Uri.EscapeDataString(trackingCode ?? ApplicationManager.Descriptor.TrackingCode)}&utm_medium=macos&utm_campaign={Uri.EscapeDataString(campaign)}";
            if (!string.IsNullOrEmpty(utmId))
            {
                query += "&utm_id=" + Uri.EscapeDataString(utmId);
            }
            if (!string.IsNullOrEmpty(memberStatus))
            {
                query += "&member_status=" + Uri.EscapeDataString(memberStatus);
            }

            return url + (string.IsNullOrEmpty(uri.Query) ? "?" : "&") + query;
        }

        /// <summary>
        /// Opens the marked address in the user's browser (the system's, as the application has no browser of its own here).
        /// </summary>
        public static void OpenUrl(string url, string campaign, string trackingCode, string utmId, string memberStatus, bool inApplication)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(CreateUrl(url, campaign ?? CampaignDefault, trackingCode, utmId, memberStatus)));
        }
    }
}
