/*
 * Wraps an editable, bordered and bezeled NSTextField that truncates long text at the tail, with a
 * fixed height of 22. Without a width the cell is flexible. Every constructor sets top padding 5
 * and right padding 8, so the cell needs a row at least 32 high.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UITextFieldCell : UIControlCell
	{
		public UITextFieldCell(string text)
		{
			Initialize(text);
		}

		public UITextFieldCell(string text, float width)
			: base(width)
		{
			Initialize(text);
		}

		public UITextFieldCell()
		{
			Initialize();
		}

		public UITextFieldCell(float width)
			: base(width)
		{
			Initialize();
		}

		public override float Height => 22f;

		public override NSControl NativeControl => NativeTextField;
		public NSTextField NativeTextField { get; private set; }
		public override NSView NativeView => NativeTextField;

		private void Initialize(string text = null)
		{
			NSTextField textField = new NSTextField
			{
				StringValue = text ?? string.Empty,
				Editable = true,
				Selectable = true,
				DrawsBackground = true,
				Bordered = true,
				Bezeled = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
				LineBreakMode = NSLineBreakMode.TruncatingTail
			};

			NativeTextField = textField;

			TopPadding = 5f;
			RightPadding = 8f;
		}
	}
}
