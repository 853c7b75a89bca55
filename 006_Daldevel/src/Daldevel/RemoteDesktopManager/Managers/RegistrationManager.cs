using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The licence held on this computer: its serial and the data source that holds it.
    /// </summary>
    public static class RegistrationManager
    {
        public static Guid LicenseDatasourceID { get; set; }

        public static string Serial { get; set; }

        /// <summary>
        /// The token that the licence server issued for the serial; no licence server answers here, so there is none.
        /// </summary>
        public static string GetJwtForSerial(string serial)
        {
            return null;
        }

        /// <summary>
        /// This build is a release, not a beta.
        /// </summary>
        public static bool IsBeta => false;

        /// <summary>
        /// The licence's free upgrade period covers a new version; no licence server answers here, so no licence covers it.
        /// </summary>
        public static bool CanUpdateApplication()
        {
            return GetJwtForSerial(Serial) != null;
        }

        /// <summary>
        /// When the licence ends; no licence is held here, so there is no date.
        /// </summary>
        public static DateTime? LicenseExpiration => null;

        public static string GetExpirationLabel()
        {
            return LicenseExpiration is DateTime expiration ? "License expiration: " + expiration.ToShortDateString() : "No license";
        }

        /// <summary>
        /// The application runs on a trial licence; the licence server grants trials, and none answers here.
        /// </summary>
        public static bool IsTrial => false;

        public static int TrialRemainingDays => 0;
    }
}
