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
    }
}
