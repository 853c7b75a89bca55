namespace Daldevel.Utils
{
    public static class StringUtils
    {
        public static int CharCount(string value, char character)
        {
            if (value == null)
            {
                return 0;
            }

            return value.Count(c => c == character);
        }

        public static string NullToEmpty(this string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// The bytes that a hexadecimal string spells ("0aFF" gives 0x0A, 0xFF).
        /// </summary>
        public static byte[] HexStringToByteArray(string value)
        {
            return Convert.FromHexString(value);
        }

        public static System.Security.SecureString ToSecureString(string value)
        {
            var secure = new System.Security.SecureString();
            foreach (var character in value ?? string.Empty)
            {
                secure.AppendChar(character);
            }

            secure.MakeReadOnly();
            return secure;
        }

        public static string FromSecureString(System.Security.SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            return new System.Net.NetworkCredential(string.Empty, value).Password;
        }
    }
}
