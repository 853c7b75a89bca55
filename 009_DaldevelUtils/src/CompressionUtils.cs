/*
 * Unpacks GZip-compressed bytes into a new byte array by streaming them through a GZipStream into
 * memory.
 */
using System.IO.Compression;

namespace Daldevel.Utils
{
    public static class CompressionUtils
    {
        public static byte[] Decompress(byte[] data, CompressionUtilsMode mode)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // Data that is not valid GZip throws during this copy.
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
