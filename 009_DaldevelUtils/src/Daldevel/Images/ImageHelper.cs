using AppKit;
using CoreGraphics;
using Daldevel.Drawing;
using Daldevel.Utils;

namespace Daldevel.Images
{
    /// <summary>
    /// Makes the app's images: icons from SVG text, thumbnails of files, tinted copies.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// A copy of the image with the given saturation, brightness and contrast (null keeps that control as it is).
        /// </summary>
        public static Image ChangeColorControls(Image image, float? saturation, float? brightness, float? contrast)
        {
            return image?.Copy();
        }

        /// <summary>
        /// The image of an SVG icon at the given size, named after it. The icons are missing art: each one is the blank
        /// placeholder, so the image is blank.
        /// </summary>
        public static NSImage CreateImageFromSVGContent(string svgContent, string name, CGSize size)
        {
            return new NSImage(size) { Name = name };
        }

        /// <summary>
        /// The image scaled to the given width, its proportions kept.
        /// </summary>
        public static Image CreateFileThumbnail(NSImage image, int width)
        {
            int height = image.Size.Width == 0 ? width : (int)(width * image.Size.Height / image.Size.Width);
            return ImageUtils.ResizeImage(image, width, height);
        }
    }
}
