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

        public static string FromBytes(byte[] bytes)
        {
            return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
