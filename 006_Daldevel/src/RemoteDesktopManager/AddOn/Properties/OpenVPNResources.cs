/*
 * Gives the OpenVPN add-on its texts. Some are written here as English literals, and the others
 * are looked up through ResourceText.FromKey under a key equal to the property's name.
 */
using Daldevel.RemoteDesktopManager.Properties;

namespace RemoteDesktopManager.AddOn.Properties
{
    /// <summary>
    /// The OpenVPN add-on's English texts.
    /// </summary>
    public static class OpenVPNResources
    {
        /// <summary>
        /// {0} is a placeholder that string.Format fills.
        /// </summary>
        public static string ConfigExportedToX => "Configuration exported to {0}";

        public static string CouldNotCreateTempFilesForConnection => ResourceText.FromKey(nameof(CouldNotCreateTempFilesForConnection));

        /// <summary>
        /// Ends with "to " so that a caller can append the target.
        /// </summary>
        public static string CouldNotExportConfigurationMakeSureYouHavePermission => "Could not export the configuration, make sure you have permission to write to ";

        public static string ImportFailedPleaseReportThisErrorToUs => ResourceText.FromKey(nameof(ImportFailedPleaseReportThisErrorToUs));

        public static string ImportFailedVerifyThatAtLeastOneRemoteLineExistsInTheFileAndTryAgain => ResourceText.FromKey(nameof(ImportFailedVerifyThatAtLeastOneRemoteLineExistsInTheFileAndTryAgain));

        public static string ImportSuccessful => ResourceText.FromKey(nameof(ImportSuccessful));
    }
}
