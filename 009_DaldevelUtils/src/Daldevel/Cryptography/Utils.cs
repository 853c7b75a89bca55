using System.Text;

namespace Daldevel.Cryptography
{
    public static class Utils
    {
        public static byte[] StringToUtf8ByteArray(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        public static string EncodeToBase64String(byte[] value)
        {
            return Convert.ToBase64String(value);
        }
    }
}
