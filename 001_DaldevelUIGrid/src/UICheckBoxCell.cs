/*
 * Wraps a checkbox-style NSButton as a grid cell, 14 high, with an optional width passed to the
 * base constructor.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UICheckBoxCell : UIControlCell
	{
		public UICheckBoxCell(string text)
		{
			Initialize(text);
		}

		public UICheckBoxCell(string text, float width) : base(width)
		{
			Initialize(text);
		}

		public override float Height => 14;

		public NSButton NativeButton { get; private set; }

		public override NSControl NativeControl => NativeButton;

		public override NSView NativeView => NativeButton;

		void Initialize(string text)
		{
			NativeButton = new NSButton
			{
				Title = text,
				Bordered = true,
				TranslatesAutoresizingMaskIntoConstraints = false
			};
			// The Switch type draws the button as a checkbox, with its title shown beside it.
			NativeButton.SetButtonType(NSButtonType.Switch);

			TopPadding = 3;
			RightPadding = 8;
		}
	}
}
