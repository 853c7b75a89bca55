/*
 * Static converters between byte arrays and Base64, Base64Url or UTF-8 text, built on Convert and
 * Encoding.UTF8.
 */
using System.Text;
namespace Daldevel.Cryptography
{
    /// <summary>
    /// Base64 and Base64Url (RFC 4648 §5, padding optional) forms of binary data.
    /// </summary>
    public static class Utils
    {
        public static byte[] DecodeFromBase64(string value)
        {
            return Convert.FromBase64String(value);
        }

        public static byte[] DecodeFromBase64Url(string value)
        {
            // Maps the URL alphabet back to standard Base64, then pads to a multiple of four: 22
            // characters get (4 - 22 % 4) % 4 = 2 '=' signs, 24 get none.
            var base64 = value.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }

        public static string EncodeToBase64String(byte[] data)
        {
            // Null in gives null out instead of throwing.
            return data == null ? null : Convert.ToBase64String(data);
        }

        public static byte[] StringToUtf8ByteArray(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
