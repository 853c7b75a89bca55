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
        /// The entry's time-based code now (RFC 6238: HMAC-SHA1 of the 30-second step under its base-32 key, six digits).
        /// </summary>
        public static OtpResult Generate(ConnectionEngine engine, Connection connection, bool useMetadata)
        {
            if (!UsesOTP(engine, connection))
                return new OtpResult(OTPResultStatus.NoKey, null);

            var key = new System.Collections.Generic.List<byte>();
            int buffer = 0, bits = 0;
            foreach (var c in connection.OTP.Key.ToUpperInvariant().TrimEnd('='))
            {
                buffer = (buffer << 5) | "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".IndexOf(c);
                if ((bits += 5) >= 8)
                    key.Add((byte)(buffer >> (bits -= 8)));
            }

            var step = System.BitConverter.GetBytes(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30);
            if (System.BitConverter.IsLittleEndian)
                System.Array.Reverse(step);
            var hash = System.Security.Cryptography.HMACSHA1.HashData(key.ToArray(), step);
            var offset = hash[^1] & 0x0F;
            var code = ((hash[offset] & 0x7F) << 24 | hash[offset + 1] << 16 | hash[offset + 2] << 8 | hash[offset + 3]) % 1000000;

            return new OtpResult(OTPResultStatus.Success, code.ToString("D6"));
        }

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
