/*
 * Converts between raw bytes, Base64 text and native AppKit images, and resizes them. Encoding
 * methods rasterize the NSImage behind NativeImage through TIFF into an NSBitmapImageRep and ask
 * it for the format GetFileType picks; only Base64 encoding is marshalled to the main thread.
 */
using System.Drawing.Imaging;
using AppKit;
using CoreGraphics;
using Foundation;
using Image = Daldevel.Drawing.Image;

namespace Daldevel.Utils
{
    public static class ImageUtils
    {
        /// <summary>
        /// Exists only so the static methods can call InvokeOnMainThread.
        /// </summary>
        static NSObject invoker = new();

        public static Image GetImageFromBytes(byte[] bytes)
        {
            var nsData = NSData.FromArray(bytes);
            return new NSImage(nsData);
        }

        public static string ImageToBase64(Image image, ImageFormat format)
        {
            if (image == null) {
                return null;
            }

            // A compression factor of 1.0 asks lossy formats such as JPEG for the highest quality.
            var dict = NSDictionary.FromObjectAndKey(new NSNumber(1d), new NSString("NSImageCompressionFactor"));

            string base64 = string.Empty;

            // InvokeOnMainThread blocks until the block finishes, so base64 is set before the
            // return; a null NativeImage yields an empty string, while a null image yields null.
            invoker.InvokeOnMainThread(() =>
            {
                var nsImage = image.NativeImage;
                if (nsImage == null)
                {
                    return;
                }

                using var imageRep = new NSBitmapImageRep(nsImage.AsTiff());
                using var data = imageRep.RepresentationUsingTypeProperties(ImageUtils.GetFileType(format), dict);
                using var stream = new MemoryStream();
                data.AsStream().CopyTo(stream);
                base64 = Convert.ToBase64String(stream.ToArray());
            });

            return base64;
        }

        public static Image ResizeImage(Image srcImage, int newWidth, int newHeight)
        {
            if (srcImage == null)
            {
                return null;
            }

            // Copying keeps the Size change below off the caller's image; a null or non-NSImage
            // native image is returned as is.
            if (srcImage.NativeImage?.Copy() is not NSImage sourceImage)
            {
                return srcImage;
            }

            var size = new CGSize(newWidth, newHeight);

            var result = new NSImage(size);
            // The source is stretched to exactly newWidth by newHeight, so 400x200 resized to
            // 100x100 loses its aspect ratio.
            result.LockFocus();

            //
            // Draw the image into the new size
            //
            sourceImage.Size = size;
            NSGraphicsContext.CurrentContext.ImageInterpolation = NSImageInterpolation.Medium;
            // An empty source rectangle draws the whole source image.
            sourceImage.Draw(new CGRect(0, 0, size.Width, size.Height), CGRect.Empty,
                NSCompositingOperation.SourceOver, 1f);

            result.UnlockFocus();

            return result;
        }

        public static byte[] ToBytes(Image image, ImageFormat format)
        {
            if (image == null)
            {
                return Array.Empty<byte>();
            }

            // Unlike ImageToBase64, a null image gives an empty array, and the empty properties
            // dictionary keeps the encoder defaults.
            using var data = image.NativeImage.AsTiff();
            var imageRep = NSBitmapImageRep.ImageRepFromData(data) as NSBitmapImageRep;
            return imageRep.RepresentationUsingTypeProperties(ImageUtils.GetFileType(format), new NSDictionary()).ToArray();
        }

        private static NSBitmapImageFileType GetFileType(ImageFormat imageFormat)
        {
            if (imageFormat == ImageFormat.Jpeg)
            {
                return NSBitmapImageFileType.Jpeg;
            }

            if (imageFormat == ImageFormat.Gif)
            {
                return NSBitmapImageFileType.Gif;
            }

            if (imageFormat == ImageFormat.Bmp)
            {
                return NSBitmapImageFileType.Bmp;
            }

            if (imageFormat == ImageFormat.Png)
            {
                return NSBitmapImageFileType.Png;
            }

            if (imageFormat == ImageFormat.Tiff)
            {
                return NSBitmapImageFileType.Tiff;
            }

            // Any format not matched above, such as Icon, is encoded as BMP.
            return NSBitmapImageFileType.Bmp;
        }
    }
}
