/*
 * Wraps an editable NSSearchField as a grid cell 22 high. An optional placeholder text and width
 * are supplied, and text that does not fit is truncated at the end.
 */
using AppKit;
using Foundation;

namespace Daldevel.UIGrid
{
	public class UISearchFieldCell : UICell
	{
		public UISearchFieldCell(string text)
		{
			Initialize(text);
		}

		public UISearchFieldCell(string text, float width) : base(width)
		{
			Initialize(text);
		}

		public UISearchFieldCell()
		{
			Initialize();
		}

		public UISearchFieldCell(float width) : base(width)
		{
			Initialize();
		}

		public override float Height => 22;

		public NSSearchField NativeSearchField { get; private set; }

		public override NSView NativeView => NativeSearchField;

		void Initialize(string text = null)
		{
			NativeSearchField = new NSSearchField
			{
				PlaceholderString = text ?? string.Empty,
				Editable = true,
				Selectable = true,
				DrawsBackground = true,
				Bordered = true,
				Bezeled = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
				LineBreakMode = NSLineBreakMode.TruncatingTail,
			};

			TopPadding = 5;
			RightPadding = 8;
		}
	}
}
