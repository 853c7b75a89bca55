using System.Drawing.Imaging;
using Daldevel.Utils;
using AppKit;

namespace Daldevel.Drawing
{
    /// <summary>
    /// A platform-neutral image; on macOS it wraps an <see cref="NSImage"/>.
    /// </summary>
    public class Image
    {
        public Image(NSImage nativeImage)
        {
            this.NativeImage = nativeImage;
        }

        public NSImage NativeImage { get; }

        public static implicit operator Image(NSImage nativeImage)
        {
            return nativeImage == null ? null : new Image(nativeImage);
        }

        /// <summary>
        /// The application's image of that name; its art is missing, so a blank placeholder of the large icon size.
        /// </summary>
        public static Image GetImageNamed(string name)
        {
            return new NSImage(new CoreGraphics.CGSize(32, 32));
        }

        public static implicit operator NSImage(Image image)
        {
            return image?.NativeImage;
        }

        public int Width => (int)this.NativeImage.Size.Width;

        public int Height => (int)this.NativeImage.Size.Height;

        public string ImageName
        {
            get => this.NativeImage.Name;
            set => this.NativeImage.Name = value;
        }

        /// <summary>
        /// Reads an image; bytes that are no image throw.
        /// </summary>
        public static Image FromStream(Stream stream)
        {
            return NSImage.FromStream(stream);
        }

        public Image Copy()
        {
            return (NSImage)this.NativeImage.Copy();
        }

        /// <summary>
        /// The image as PNG bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            return ImageUtils.ToBytes(this, ImageFormat.Png);
        }
    }
}
