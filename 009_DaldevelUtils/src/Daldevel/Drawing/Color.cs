using AppKit;

namespace Daldevel.Drawing
{
    /// <summary>
    /// A platform-neutral color; on macOS it wraps an <see cref="NSColor"/>.
    /// </summary>
    public class Color
    {
        public Color(NSColor nativeColor)
        {
            this.NativeColor = nativeColor;
        }

        public NSColor NativeColor { get; }

        public static implicit operator Color(NSColor nativeColor)
        {
            return nativeColor == null ? null : new Color(nativeColor);
        }

        public static Color Black => NSColor.FromCalibratedRgb(0, 0, 0);
    }
}
