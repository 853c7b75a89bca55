using System;
using System.Reflection;
using AppKit;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The licence held on this computer: its serial and the data source that holds it.
    /// A serial counts only once the licence server has issued its token, and a trial only once the licence server has
    /// issued it (RequestTrial); no licence server answers here, so this copy is unregistered, with no trial days,
    /// whatever its options, the date or its files say.
    /// </summary>
    public static class RegistrationManager
    {
        public static Guid LicenseDatasourceID { get; set; }

        public static string Serial { get; set; }

        /// <summary>
        /// A pre-release build: its informational version carries a pre-release label ("2025.1.0-beta").
        /// </summary>
        public static bool IsBeta => typeof(RegistrationManager).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0].Contains('-') == true;

        public static bool IsRegistered => !string.IsNullOrEmpty(Serial) && GetJwtForSerial(Serial) != null;

        public static bool IsTrial => !IsRegistered;

        /// <summary>
        /// The days left of the trial that the licence server issued; no licence server answers here, so none was issued.
        /// </summary>
        public static int TrialRemainingDays => 0;

        /// <summary>
        /// The end of the licence or trial, which comes with the licence server's token; none is held here.
        /// </summary>
        public static DateTime? LicenseExpiration => null;

        /// <summary>
        /// Opens the store's page that the environment variable RDM_STORE_URL names; without it the user is told so.
        /// </summary>
        public static void Buy()
        {
            var url = Environment.GetEnvironmentVariable("RDM_STORE_URL");
            if (string.IsNullOrEmpty(url))
            {
                Kernel.UIService.ShowWarningMessage("No store is configured on this computer.");
                return;
            }

            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(url));
        }

        /// <summary>
        /// Tells the user when the copy may not run: no licence is registered and no trial was issued.
        /// </summary>
        public static void CheckRegistration(ConnectionEngine engine)
        {
            if (!IsReady(engine))
            {
                Kernel.UIService.ShowWarningMessage(GetExpirationLabel());
            }
        }

        public static string GetExpirationLabel()
        {
            return IsRegistered ? GetExpirationLabel(LicenseExpiration, false) : "Not registered: the licence server has issued no licence and no trial to this copy.";
        }

        public static string GetExpirationLabel(DateTime? date, bool isSubscription)
        {
            if (date == null)
            {
                return string.Empty;
            }

            if (date.Value.Date <= DateTime.Today)
            {
                return $"Expired on {date.Value:d}";
            }

            return (isSubscription ? "Subscription ends on " : "Expires on ") + date.Value.ToString("d");
        }

        /// <summary>
        /// The token that the licence server issued for the serial; no licence server answers here, so there is none.
        /// </summary>
        public static string GetJwtForSerial(string serial)
        {
            return null;
        }

        /// <summary>
        /// The app may run: a registered licence, or days left in the trial.
        /// </summary>
        public static bool IsReady(ConnectionEngine engine = null)
        {
            return IsRegistered || TrialRemainingDays > 0;
        }

        /// <summary>
        /// Asks the licence server for a trial licence; no licence server answers here, so the request is refused.
        /// </summary>
        public static void RequestTrial()
        {
            Kernel.UIService.ShowWarningMessage("The licence server cannot be reached: the trial cannot be extended.");
        }

        /// <summary>
        /// An enterprise licence is registered; it needs the server's token like any other.
        /// </summary>
        public static bool ValidateEnterprise()
        {
            return IsRegistered;
        }

        /// <summary>
        /// The licence's free upgrade period covers a new version; no licence server answers here, so no licence covers it.
        /// </summary>
        public static bool CanUpdateApplication()
        {
            return GetJwtForSerial(Serial) != null;
        }
    

        /// <summary>
        /// The free edition: the trial is over and no serial counts.
        /// </summary>
        public static bool IsFree(ConnectionEngine engine) => !IsReady(engine);
}
}
