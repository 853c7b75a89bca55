using AppKit;
using CoreGraphics;
using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The app's icons; the art is missing, so each is a blank image of its size.
    /// </summary>
    public static partial class ImageResources
    {
        public static Image BatchActionConvertWebToWebBrowserLarge => Blank(32);

        public static Image BatchActionConvertWebToWebBrowserSmall => Blank(16);

        private static Image Blank(int size)
        {
            return new NSImage(new CGSize(size, size));
        }
    }
}
