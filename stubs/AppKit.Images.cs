// Stand-in for macOS's AppKit and CoreGraphics (host): the members of NSImage, its representations, NSColor, NSAppearance
// and CGImage that the image managers call. Plain: an image holds real pixels (SixLabors.ImageSharp) and keeps the
// representations it is given; the first one added, or the one as wide as the image, gives the image its pixels.
// A file's icon is a blank image. Only the members that the project's files call.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace AppKit
{
	public partial class NSImage
	{
		readonly List<NSImageRep> representations = new();

		public NSImage() : this(new CGSize(1, 1))
		{
			Size = CGSize.Empty;
		}

		public NSImage(string fileName) : this(Image.Load<Rgba32>(File.ReadAllBytes(fileName)))
		{
		}

		public string Name { get; set; }

		public CGImage CGImage => new CGImage(Pixels.Clone());

		public static NSImage FromStream(Stream stream) => new NSImage(Image.Load<Rgba32>(stream));

		public void AddRepresentation(NSImageRep imageRep)
		{
			representations.Add(imageRep);
			if (imageRep is NSBitmapImageRep bitmap && (representations.Count == 1 || bitmap.Pixels.Width == (int)Size.Width))
				Pixels = bitmap.Pixels.Clone();
		}

		public void AddRepresentations(NSImageRep[] imageReps)
		{
			foreach (var imageRep in imageReps)
				AddRepresentation(imageRep);
		}

		public NSImageRep[] Representations()
			=> representations.Count > 0 ? representations.ToArray() : new NSImageRep[] { new NSBitmapImageRep(new CGImage(Pixels.Clone())) };
	}

	public partial class NSImageRep
	{
		public CGSize Size { get; set; }

		public string AppearanceName { get; private set; }

		public void SetAppearanceName(string appearanceName) => AppearanceName = appearanceName;
	}

	public partial class NSBitmapImageRep
	{
		public NSBitmapImageRep(CGImage cgImage)
		{
			pixels = cgImage.Pixels;
			Size = new CGSize(pixels.Width, pixels.Height);
		}

		internal Image<Rgba32> Pixels => pixels;
	}

	public class NSColor : NSObject
	{
		NSColor(NFloat red, NFloat green, NFloat blue)
		{
			RedComponent = red;
			GreenComponent = green;
			BlueComponent = blue;
		}

		public NFloat RedComponent { get; }

		public NFloat GreenComponent { get; }

		public NFloat BlueComponent { get; }

		public static NSColor FromCalibratedRgb(NFloat red, NFloat green, NFloat blue) => new NSColor(red, green, blue);
	}

	public partial class NSWorkspace
	{
		public NSImage IconForFile(string fullPath) => new NSImage(new CGSize(32, 32));
	}
}

namespace CoreGraphics
{
	public class CGImage : NSObject
	{
		internal readonly Image<Rgba32> Pixels;

		internal CGImage(Image<Rgba32> pixels) => Pixels = pixels;
	}
}
