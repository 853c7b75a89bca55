/*
 * Wraps an AppKit help-bezel button as a square 25-point grid cell. The cell width and height are
 * both 25. Activated passes subscriptions straight through to the native button.
 */
using System;
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIHelpButtonCell : UIControlCell
	{
		const float BUTTON_SIZE = 25;

		public UIHelpButtonCell(string tooltip) : base(BUTTON_SIZE)
		{
			Initialize(tooltip);
		}

		public UIHelpButtonCell() : base(BUTTON_SIZE)
		{
			Initialize();
		}

		public event EventHandler Activated
		{
			add => NativeButton.Activated += value;
			remove => NativeButton.Activated -= value;
		}

		public override float Height => BUTTON_SIZE;

		public NSButton NativeButton { get; private set; }

		public override NSControl NativeControl => NativeButton;

		public override NSView NativeView => NativeButton;

		void Initialize(string tooltip = null)
		{
			NativeButton = new NSButton
			{
				BezelStyle = NSBezelStyle.HelpButton,
				Bordered = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
			};

			// A null or empty tooltip leaves the button's ToolTip untouched.
			if (!string.IsNullOrEmpty(tooltip))
			{
				NativeButton.ToolTip = tooltip;
			}

			// The empty title means the help bezel shows only its own glyph.
			NativeButton.Title = string.Empty;
			NativeButton.SetButtonType(NSButtonType.MomentaryPushIn);

			TopPadding = 6;
			RightPadding = 8;
		}
	}
}
