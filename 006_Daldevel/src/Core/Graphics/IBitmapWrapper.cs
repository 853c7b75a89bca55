using System;
using AppKit;

namespace Core.Graphics
{
    /// <summary>
    /// A bitmap read from a file or from bytes, as the app's views use it.
    /// </summary>
    public interface IBitmapWrapper : IDisposable
    {
        int Height { get; }

        string ImageName { get; set; }

        int Width { get; }
    }

    /// <summary>
    /// Makes the bitmaps.
    /// </summary>
    public interface IBitmapWrapperFactory
    {
        IBitmapWrapper Create(string path);

        IBitmapWrapper Create(byte[] bytes, int size);
    }

    /// <summary>
    /// An image that wraps an <see cref="NSImage"/>.
    /// </summary>
    public interface INativeImage
    {
        NSImage NativeImage { get; }
    }
}
