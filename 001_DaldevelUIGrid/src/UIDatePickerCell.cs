/*
 * Wraps an NSDatePicker as a grid cell 26 high. Both constructors share Initialize, which builds
 * the picker with the requested elements and sets the paddings.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIDatePickerCell : UIControlCell
	{
		/// <summary>
		/// By default the picker shows both the hours and minutes and the year, month and day. Pass
		/// other flags to show only part of these.
		/// </summary>
		public UIDatePickerCell(NSDatePickerElementFlags elements = NSDatePickerElementFlags.HourMinute | NSDatePickerElementFlags.YearMonthDateDay)
		{
			Initialize(elements);
		}

		public UIDatePickerCell(float width, NSDatePickerElementFlags elements = NSDatePickerElementFlags.HourMinute | NSDatePickerElementFlags.YearMonthDateDay) : base(width)
		{
			Initialize(elements);
		}

		void Initialize(NSDatePickerElementFlags elements)
		{
			NativePicker = new NSDatePicker
			{
				DatePickerElements = elements,
				TranslatesAutoresizingMaskIntoConstraints = false
			};

			TopPadding = 3;
			RightPadding = 8;
		}

		public override float Height => 26;

		public NSDatePicker NativePicker { get; private set; }

		public override NSControl NativeControl => NativePicker;
		public override NSView NativeView => NativePicker;
	}
}
