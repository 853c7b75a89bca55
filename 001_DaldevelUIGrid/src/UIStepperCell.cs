/*
 * Wraps an NSStepper limited to minValue through maxValue in a cell 13 wide and 22 high.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIStepperCell : UIControlCell
	{
		public UIStepperCell(double minValue, double maxValue) : base(13)
		{
			NativeStepper = new NSStepper()
			{
				TranslatesAutoresizingMaskIntoConstraints = false,
				MaxValue = maxValue,
				MinValue = minValue
			};
			TopPadding = 5;
			RightPadding = 8;
		}

		public override float Height => 22;

		public override NSControl NativeControl => NativeStepper;

		public NSStepper NativeStepper { get; private set; }

		public override NSView NativeView => NativeStepper;
	}
}
