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

        /// <summary>
        /// The time-based one-time password (RFC 6238) of the entry's key at this moment; null when it has no key.
        /// </summary>
        public static OtpResult Generate(ConnectionEngine engine, Connection connection, bool useMetadata)
        {
            OTPInfo info = connection == null ? null : GetOTPInfo(engine, connection, connection, out _, null, true);
            if (info == null)
            {
                return null;
            }

            try
            {
                var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(info.Key.Replace(" ", string.Empty)), info.TimeStep > 0 ? info.TimeStep : 30);
                return new OtpResult { Code = totp.ComputeTotp(), Status = OTPResultStatus.Success };
            }
            catch (ArgumentException)
            {
                return new OtpResult { Status = OTPResultStatus.InvalidKey };
            }
        }
    }
}
