/*
 * Exposes TrackingManager's campaign identifiers and its URL building and opening through
 * ITrackingService. Each campaign property is re-read from TrackingManager on access rather than
 * cached here.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class TrackingService : ITrackingService
    {
        public string CampaignAbout => TrackingManager.CampaignAbout;

        public string CampaignCheckUpdate => TrackingManager.CampaignCheckUpdate;

        public string CampaignDefault => TrackingManager.CampaignDefault;

        public string CampaignEnterpriseOnly => TrackingManager.CampaignEnterpriseOnly;

        public string CampaignHelp => TrackingManager.CampaignHelp;

        public string CampaignInfo => TrackingManager.CampaignInfo;

        public string CampaignNone => TrackingManager.CampaignNone;

        public string CampaignCloud => TrackingManager.CampaignCloud;

        public string CampaignDVLS => TrackingManager.CampaignDVLS;

        public string CampaignRegistration => TrackingManager.CampaignRegistration;

        public string CampaignSessionAddOnManager => TrackingManager.CampaignSessionAddOnManager;

        public string CampaignSessionScriptToolManager => TrackingManager.CampaignSessionScriptToolManager;

        public string ServiceName => "TrackingService";

        /// <summary>
        /// Returns whatever TrackingManager builds from the given url, with no campaign arguments.
        /// </summary>
        public string CreateUrl(string url)
        {
            return TrackingManager.CreateUrl(url);
        }

        public void OpenUrl(string url, string campaign = null, string trackingCode = null, string utmId = null, string memberStatus = null)
        {
            // Optional tracking values default to null. The final argument is fixed to false and
            // cannot be set through this service.
            TrackingManager.OpenUrl(url, campaign, trackingCode, utmId, memberStatus, false);
        }
    }
}
