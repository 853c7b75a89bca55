/*
 * Places the given views side by side in a split view with a vertical divider, at the given cell
 * height. CustomSplitView applies the requested divider position once, on its first layout. When
 * hideDivider is set, it draws a zero-thickness divider and skips the base mouse-down and
 * cursor-rect handling, so the divider cannot be dragged.
 */
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public class UISplitCell : UICell
	{
		readonly float height;

		public UISplitCell(NSView[] views, float height, float dividerPosition, bool hideDivider = false)
		{
			this.height = height;
			Initialize(views, dividerPosition, hideDivider);
		}

		public override float Height => height;

		public CustomSplitView NativeSplit { get; private set; }

		public override NSView NativeView => NativeSplit;

		void Initialize(NSView[] views, float dividerPosition, bool hideDivider)
		{
			NativeSplit = new CustomSplitView(dividerPosition, hideDivider)
			{
				TranslatesAutoresizingMaskIntoConstraints = false
			};

			NativeSplit.IsVertical = true;

			NativeSplit.Subviews = views;
		}

		public class CustomSplitView : NSSplitView
		{
			readonly float dividerPosition;
			readonly bool hideDivider;
			bool setPosition;

			public CustomSplitView(float dividerPosition, bool hideDivider)
			{
				this.dividerPosition = dividerPosition;
				this.hideDivider = hideDivider;
			}

			/// <summary>
			/// The divider is 1 point thick when shown and 0 when hidden.
			/// </summary>
			public override NFloat DividerThickness => hideDivider ? 0 : 1;

			public override void Layout()
			{
				base.Layout();

				// The flag limits this to the first layout, so later layouts keep any position the
				// divider has since been dragged to.
				if (!setPosition)
				{
					setPosition = true;
					SetPositionOfDivider(dividerPosition, 0);
				}
			}

			/// <summary>
			/// When the divider is hidden, mouse-downs are not passed to the split view, so no
			/// divider drag can start.
			/// </summary>
			public override void MouseDown(NSEvent theEvent)
			{
				if (!hideDivider)
				{
					base.MouseDown(theEvent);
				}
			}

			public override void ResetCursorRects()
			{
				if (!hideDivider)
				{
					base.ResetCursorRects();
				}
			}
		}
	}
}
