/*
 * Wraps a bezeled, bordered NSComboBox as a grid cell 20 high, with an optional width passed to
 * the base constructor and the same paddings for both constructors.
 */
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public class UIComboBoxCell : UIControlCell
	{
		public UIComboBoxCell()
		{
			Initialize();
		}

		public UIComboBoxCell(float width) : base(width)
		{
			Initialize();
		}

		void Initialize()
		{
			NativeComboBox = new NSComboBox
			{
				Bordered = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
				DrawsBackground = true,
				Bezeled = true,
			};

			TopPadding = 6;
			RightPadding = 8;
		}

		public override float Height => 20;

		public NSComboBox NativeComboBox { get; private set; }

		public override NSControl NativeControl => NativeComboBox;

		public override NSView NativeView => NativeComboBox;
	}
}
