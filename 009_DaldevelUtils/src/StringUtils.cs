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

        public static Guid ToGuid(this string value)
        {
            return Guid.Parse(value);
        }

        public static Guid? ToNullableGuid(this string value)
        {
            return Guid.TryParse(value, out var guid) ? guid : null;
        }
    }
}
