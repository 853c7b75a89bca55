/*
 * Shows an NSImageView in a grid cell. The image is centred and scaled proportionally up or down
 * to fit the cell's width and height.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIImageCell : UIControlCell
	{
		const float IMAGE_SIZE = 18;
		/// <summary>
		/// Defaults to 18. The one-size constructor uses that size for both the width and the
		/// height.
		/// </summary>
		readonly float imageHeight = IMAGE_SIZE;

		public UIImageCell(NSImage image) : base(IMAGE_SIZE)
		{
			Initialize(image);
		}

		public UIImageCell(NSImage image, float imageSize) : base(imageSize)
		{
			imageHeight = imageSize;
			Initialize(image);
		}

		/// <summary>
		/// Note the parameter order: height comes before width. Only the width is passed to the
		/// base constructor.
		/// </summary>
		public UIImageCell(NSImage image, float imageHeight, float imageWidth) : base(imageWidth)
		{
			this.imageHeight = imageHeight;
			Initialize(image);
		}

		public override float Height => imageHeight;

		public NSImageView NativeImage { get; private set; }

		public override NSControl NativeControl => NativeImage;

		public override NSView NativeView => NativeImage;

		void Initialize(NSImage image)
		{
			NativeImage = new NSImageView
			{
				Image = image,
				ImageAlignment = NSImageAlignment.Center,
				ImageFrameStyle = NSImageFrameStyle.None,
				ImageScaling = NSImageScale.ProportionallyUpOrDown,
				TranslatesAutoresizingMaskIntoConstraints = false
			};

			TopPadding = 6;
			RightPadding = 8;
		}
	}
}
