/*
 * Wraps an editable, bezeled NSTextField as a grid cell 22 high. Its number formatter limits
 * accepted values to minValue through maxValue.
 */
using AppKit;
using Foundation;

namespace Daldevel.UIGrid
{
	public class UINumFieldCell : UIControlCell
	{
		public UINumFieldCell(float width, int minValue, int maxValue) : base(width)
		{
			NativeTextField = new NSTextField()
			{
				Formatter = new NSNumberFormatter()
				{
					Maximum = maxValue,
					Minimum = minValue
				},
				Editable = true,
				Selectable = true,
				DrawsBackground = true,
				Bordered = true,
				Bezeled = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
			};

			TopPadding = 5;
			RightPadding = 8;
		}

		public override float Height => 22;

		public override NSControl NativeControl => NativeTextField;

		public NSTextField NativeTextField { get; private set; }

		public override NSView NativeView => NativeTextField;
	}
}
