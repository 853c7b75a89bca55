using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The one-time password settings of an entry.
    /// </summary>
    public static class OtpHelper
    {
        public static int FromOTPCodeSize(OTPCodeSize codeSize) => codeSize switch { OTPCodeSize.Seven => 7, OTPCodeSize.Eight => 8, _ => 6 };

        public static string FromOTPHashAlgorithm(OTPHashAlgorithm hashAlgorithm) => hashAlgorithm.ToString();

        /// <summary>
        /// The entry's own key, when it has one; nothing is asked of the user here.
        /// </summary>
        public static OTPInfo GetOTPInfo(ConnectionEngine engine, Connection connection, Connection owner, out bool prompted, CredentialResolveParameters parameters, bool silent)
        {
            prompted = false;
            return string.IsNullOrEmpty(connection.OTP.Key) ? null : new OTPInfo { Key = connection.OTP.Key };
        }
    }
}
