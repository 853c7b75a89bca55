/*
 * Wraps a rounded NSPopUpButton as a grid cell 21 high. The width is optional, and both
 * constructors share one Initialize.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIPopUpButtonCell : UIControlCell
	{
		public UIPopUpButtonCell()
		{
			Initialize();
		}

		public UIPopUpButtonCell(float width) : base(width)
		{
			Initialize();
		}

		void Initialize()
		{
			NativeButton = new NSPopUpButton
			{
				BezelStyle = NSBezelStyle.Rounded,
				Bordered = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
			};

			TopPadding = 6;
			RightPadding = 8;
		}

		public override float Height => 21;

		public NSPopUpButton NativeButton { get; private set; }

		public override NSControl NativeControl => NativeButton;

		public override NSView NativeView => NativeButton;
	}
}
