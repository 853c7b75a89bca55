using System.IO;

namespace Daldevel.Utils
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies what is left of the stream into another.
        /// </summary>
        public static void Copy(this Stream source, Stream destination)
        {
            source.CopyTo(destination);
        }
    }
}
