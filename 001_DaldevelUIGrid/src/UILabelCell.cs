/*
 * Shows a non-editable, right-aligned text label as a grid cell. The default height is 17, and a
 * width and height can be given instead.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UILabelCell : UICell
	{
		const float DEFAULT_HEIGHT = 17;

		float height;

		public UILabelCell(string text, bool withColon = true)
		{
			Initialize(text, DEFAULT_HEIGHT, withColon);
		}

		public UILabelCell(string text, float width, bool withColon = true) : base(width)
		{
			Initialize(text, DEFAULT_HEIGHT, withColon);
		}

		public UILabelCell(string text, float width, float height, bool withColon = true) : base(width)
		{
			Initialize(text, height, withColon);
		}

		public override float Height => height;

		public NSTextField NativeLabel { get; private set; }

		public override NSView NativeView => NativeLabel;

		void Initialize(string text, float height, bool withColon)
		{
			NativeLabel = new NSTextField
			{
#pragma warning disable CA1416 // Validate platform compatibility
				StringValue = withColon ? $"{text}:" : text,
#pragma warning restore CA1416 // Validate platform compatibility
				Editable = false,
				Selectable = false,
				DrawsBackground = false,
				Bordered = false,
				Alignment = NSTextAlignment.Right,
				TranslatesAutoresizingMaskIntoConstraints = false,
			};

			this.height = height;

			TopPadding = 8;
			RightPadding = 8;
		}
	}
}
