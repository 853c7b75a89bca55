// Stand-in for macOS's AppKit framework(host): plain objects that store values and read them back.
// Images hold real pixels(decoded, drawn and encoded with SixLabors.ImageSharp); nothing is shown on a screen.
// Only the members that the project's files call.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Processing.Processors.Transforms;

namespace AppKit
{
	public enum NSBitmapImageFileType : ulong
	{
		Tiff = 0,
		Bmp = 1,
		Gif = 2,
		Jpeg = 3,
		Png = 4,
	}

	public enum NSImageInterpolation : ulong
	{
		Default = 0,
		None = 1,
		Low = 2,
		Medium = 4,
		High = 3,
	}

	public enum NSCompositingOperation : ulong
	{
		SourceOver = 2,
	}

	public class NSImage : NSObject
	{
		internal Image<Rgba32> Pixels;

		NSImage(Image<Rgba32> pixels, CGSize size)
		{
			Pixels = pixels;
			Size = size;
		}

		public NSImage(NSData data) : this(Image.Load<Rgba32>(data.ToArray()))
		{
		}

		internal NSImage(Image<Rgba32> pixels) : this(pixels, new CGSize(pixels.Width, pixels.Height))
		{
		}

		public NSImage(CGSize size) : this(new Image<Rgba32>(Math.Max(1, (int)size.Width), Math.Max(1, (int)size.Height)), size)
		{
		}

		public CGSize Size { get; set; }

		public NSData AsTiff() => NSBitmapImageRep.Encode(Pixels, new TiffEncoder());

		public NSObject Copy() => new NSImage(Pixels.Clone(), Size);

		public void LockFocus() => NSGraphicsContext.CurrentContext = new NSGraphicsContext(this);

		public void UnlockFocus() => NSGraphicsContext.CurrentContext = null;

		/// <summary>Draws this image, scaled, into the image that has the focus(origin at the bottom left).</summary>
		public void Draw(CGRect dstRect, CGRect srcRect, NSCompositingOperation op, NFloat delta)
		{
			var context = NSGraphicsContext.CurrentContext ?? throw new InvalidOperationException("No image has the focus.");
			var target = context.Image.Pixels;
			using var source = Pixels.Clone(x => {
				if (!srcRect.IsEmpty)
					x.Crop(new Rectangle((int)srcRect.X, Pixels.Height - (int)(srcRect.Y + srcRect.Height), (int)srcRect.Width, (int)srcRect.Height));
				x.Resize((int)Math.Round((double)dstRect.Width), (int)Math.Round((double)dstRect.Height), context.Sampler);
			});
			var location = new Point((int)dstRect.X, target.Height - (int)dstRect.Y - source.Height);
			target.Mutate(x => x.DrawImage(source, location, (float)delta));
		}

		public override void Dispose() => Pixels.Dispose();
	}

	public class NSGraphicsContext : NSObject
	{
		[ThreadStatic]
		static NSGraphicsContext current;

		internal NSGraphicsContext(NSImage image) => Image = image;

		internal NSImage Image { get; }

		public static NSGraphicsContext CurrentContext {
			get => current;
			set => current = value;
		}

		public NSImageInterpolation ImageInterpolation { get; set; }

		internal IResampler Sampler => ImageInterpolation switch {
			NSImageInterpolation.None => KnownResamplers.NearestNeighbor,
			NSImageInterpolation.Low => KnownResamplers.Triangle,
			NSImageInterpolation.Medium => KnownResamplers.Bicubic,
			_ => KnownResamplers.Lanczos3,
		};
	}

	public class NSImageRep : NSObject
	{
	}

	public class NSBitmapImageRep : NSImageRep
	{
		readonly Image<Rgba32> pixels;

		public NSBitmapImageRep(NSData data) => pixels = Image.Load<Rgba32>(data.ToArray());

		public static NSImageRep ImageRepFromData(NSData data) => new NSBitmapImageRep(data);

		public NSData RepresentationUsingTypeProperties(NSBitmapImageFileType storageType, NSDictionary properties)
		{
			IImageEncoder encoder = storageType switch {
				NSBitmapImageFileType.Bmp => new BmpEncoder(),
				NSBitmapImageFileType.Gif => new GifEncoder(),
				NSBitmapImageFileType.Jpeg => new JpegEncoder { Quality = Quality(properties) },
				NSBitmapImageFileType.Png => new PngEncoder(),
				_ => new TiffEncoder(),
			};
			return Encode(pixels, encoder);
		}

		static int? Quality(NSDictionary properties)
			=> properties?.ObjectForKey(new NSString("NSImageCompressionFactor")) is NSNumber factor ? Math.Clamp((int)(factor.DoubleValue * 100), 1, 100) : null;

		internal static NSData Encode(Image<Rgba32> image, IImageEncoder encoder)
		{
			using var stream = new MemoryStream();
			image.Save(stream, encoder);
			return NSData.FromArray(stream.ToArray());
		}

		public override void Dispose() => pixels.Dispose();
	}

	[Flags]
	public enum NSEventModifierMask : ulong
	{
		AlphaShiftKeyMask = 1 << 16,
	}

	public class NSEvent : NSObject
	{
		/// <summary>The modifier keys held down now: none unless set.</summary>
		public static NSEventModifierMask CurrentModifierFlags { get; set; }
	}
}
