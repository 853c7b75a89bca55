using AppKit;
using Foundation;

namespace Daldevel.Utils
{
    public static class NSImageExtensions
    {
        /// <summary>
        /// The image's data (TIFF).
        /// </summary>
        public static NSData ToNSData(this NSImage image)
        {
            return image?.AsTiff();
        }
    }
}
