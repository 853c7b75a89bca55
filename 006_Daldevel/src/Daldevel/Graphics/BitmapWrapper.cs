/*
 * Wraps a native macOS image for the shared drawing layer. It is built either from a file on disk,
 * with an optional double-resolution companion, or from raw bytes decoded by the image manager.
 * Width and Height read the native image's logical size and fall back to 0 when no image was
 * built, such as when the given path does not exist.
 */
using AppKit;
using CoreGraphics;
using Core.Graphics;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;
using Daldevel.Drawing;
using System.IO;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.Graphics
{
    public class BitmapWrapper : IBitmapWrapper, INativeImage
    {
        /// <summary>
        /// Stays null when the path constructor's file is missing; Width, Height and Dispose all
        /// tolerate that.
        /// </summary>
        private readonly NSImage nativeImage;
        private string imageName = string.Empty;

        public BitmapWrapper(string path)
        {
            if (File.Exists(path))
            {
                // A fresh image receives a bitmap representation copied from the loaded file, so
                // the loaded image only supplies pixels and size.
                this.nativeImage = new NSImage();
                var image = new NSImage(path);
                var rep = new NSBitmapImageRep(image.CGImage);
                this.nativeImage.AddRepresentation(rep);
                this.nativeImage.Size = image.Size;
                this.nativeImage.Name = Path.GetFileNameWithoutExtension(path);

                //check retina ?
                var retinaFilename = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)) + "@2x" + Path.GetExtension(path);
                if (File.Exists(retinaFilename))
                {
                    var image2x = new NSImage(retinaFilename);

                    var rep2x = new NSBitmapImageRep(image2x.CGImage);
                    // Giving the double-resolution bitmap the base bitmap's point size makes both
                    // draw at the same size, with the extra pixels used on high-density screens.
                    rep2x.Size = rep.Size;
                    this.nativeImage.AddRepresentation(rep2x);
                }
            }
        }

        public BitmapWrapper(byte[] bytes, int size)
        {
            this.nativeImage = (NSImage)RemoteDesktopManager.Managers.ImageManager.GetImageFromImageBytes(bytes, size);
        }

        private BitmapWrapper(NSImage nativeImage, string imageName)
        {
            this.nativeImage = nativeImage;
            this.imageName = imageName;
        }

        /// <summary>
        /// Truncates the fractional point size, e.g. 31.7 gives 31.
        /// </summary>
        public int Height => this.nativeImage == null ? 0 : (int)this.nativeImage.Size.Height;

        public string ImageName
        {
            get => this.imageName;
            set => this.imageName = value;
        }

        public NSImage NativeImage => this.nativeImage;

        public int Width => this.nativeImage == null ? 0 : (int)this.nativeImage.Size.Width;

        public virtual void Dispose()
        {
            this.nativeImage?.Dispose();
        }

        public Image ToImage()
        {
            return (Image)this.NativeImage;
        }
    }
}
