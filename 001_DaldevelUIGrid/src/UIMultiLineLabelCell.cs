/*
 * Shows non-editable, left-aligned text that wraps across several lines in a grid cell. The caller
 * supplies the height and optionally the width.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIMultiLineLabelCell : UICell
	{
		float height;

		public UIMultiLineLabelCell(string text, float height)
		{
			Initialize(text, height);
		}

		public UIMultiLineLabelCell(string text, float width, float height) : base(width)
		{
			Initialize(text, height);
		}

		public override float Height => height;

		public NSTextField NativeLabel { get; private set; }

		public override NSView NativeView => NativeLabel;

		void Initialize(string text, float height)
		{
			this.height = height;
			TopPadding = 8;
			RightPadding = 8;
			NativeLabel = new NSTextField()
			{
#pragma warning disable CA1416 // Validate platform compatibility
				StringValue = text,
#pragma warning restore CA1416 // Validate platform compatibility
				Editable = false,
				Selectable = false,
				DrawsBackground = false,
				Bordered = false,
				Alignment = NSTextAlignment.Left,
				TranslatesAutoresizingMaskIntoConstraints = false,
				UsesSingleLineMode = false,
				LineBreakMode = NSLineBreakMode.ByWordWrapping,
				HorizontalContentSizeConstraintActive = false,
				VerticalContentSizeConstraintActive = false,
			};
		}
	}
}
