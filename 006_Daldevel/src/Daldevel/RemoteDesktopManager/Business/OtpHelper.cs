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

        public static bool UsesOTP(ConnectionEngine engine, Connection connection) => !string.IsNullOrEmpty(connection.OTP.Key);

        /// <summary>
        /// The entry's own key, when it has one; nothing is asked of the user here.
        /// </summary>
        public static OTPInfo GetOTPInfo(ConnectionEngine engine, Connection connection, Connection owner, out bool prompted, CredentialResolveParameters parameters, bool silent)
        {
            prompted = false;
            return string.IsNullOrEmpty(connection.OTP.Key) ? null : new OTPInfo { Key = connection.OTP.Key };
        }

        /// <summary>
        /// The time-based one-time password (RFC 6238) of the entry's key at this moment, with the code size, hash and
        /// time step that a web or credential entry sets; null when it has no key.
        /// </summary>
        public static OtpResult Generate(ConnectionEngine engine, Connection connection, bool useMetadata)
        {
            OTPInfo info = connection == null ? null : GetOTPInfo(engine, connection, connection, out _, null, true);
            if (info == null)
            {
                return null;
            }

            var (codeSize, hashAlgorithm, timeStep) = connection.ConnectionType switch
            {
                ConnectionType.WebBrowser => (connection.Web.OTPCodeSize, connection.Web.OTPHashAlgorithm, connection.Web.OTPTimeStep),
                ConnectionType.Credential => (connection.Credentials.OTPCodeSize, connection.Credentials.OTPHashAlgorithm, connection.Credentials.OTPTimeStep),
                _ => (OTPCodeSize.Six, OTPHashAlgorithm.SHA1, info.TimeStep)
            };

            try
            {
                var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(info.Key.Replace(" ", string.Empty)), timeStep > 0 ? timeStep : 30,
                    Enum.Parse<OtpNet.OtpHashMode>(FromOTPHashAlgorithm(hashAlgorithm), true), FromOTPCodeSize(codeSize));
                return new OtpResult { Code = totp.ComputeTotp(), Status = OTPResultStatus.Success };
            }
            catch (ArgumentException)
            {
                return new OtpResult { Status = OTPResultStatus.InvalidKey };
            }
        }
    }
}
