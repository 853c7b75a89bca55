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
        /// The value without the pair of double quotes around it, if it has one.
        /// </summary>
        public static string RemoveQuotes(this string value)
        {
            if (value != null && value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                return value.Substring(1, value.Length - 2);
            }

            return value;
        }

        /// <summary>
        /// The number that the text holds, 0 when it holds none.
        /// </summary>
        public static int ToInt(this string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }

        public static Guid ToGuid(this string value)
        {
            return Guid.TryParse(value, out var guid) ? guid : Guid.Empty;
        }

        public static Guid? ToNullableGuid(this string value)
        {
            return Guid.TryParse(value, out var guid) ? guid : null;
        }

        public static string FromBytes(byte[] bytes)
        {
            return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// The path with one backslash at its end (folder paths are written with backslashes).
        /// </summary>
        public static string EnsureTraillingSlash(string path)
        {
            path = NullToEmpty(path);
            return path.EndsWith('\\') ? path : path + "\\";
        }

        /// <summary>
        /// The bytes that a hexadecimal string spells ("0aFF" gives 0x0A, 0xFF).
        /// </summary>
        public static byte[] HexStringToByteArray(string value)
        {
            return Convert.FromHexString(value);
        }
        public static string FromSecureString(System.Security.SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            return new System.Net.NetworkCredential(string.Empty, value).Password;
        }

        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static System.Security.SecureString ToSecureString(this string value)
        {
            var secure = new System.Security.SecureString();
            foreach (var character in value ?? string.Empty)
            {
                secure.AppendChar(character);
            }

            secure.MakeReadOnly();
            return secure;
        }

    

        public static bool IsGuid(string value) => Guid.TryParse(value, out _);


        public static bool IsNullOrEmpty(System.Security.SecureString value) => value == null || value.Length == 0;

        public static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);

        /// <summary>
        /// The text's UTF-8 bytes.
        /// </summary>
        public static byte[] ToBytes(this string value) => System.Text.Encoding.UTF8.GetBytes(value);
    }
}
