/*
 * Base for a grid cell that wraps a native view, either flexible and stretching to fill its row,
 * or fixed at Width. UIRow.Load creates the width and edge constraints stored here, and Visible
 * and ChangeWidth adjust them afterwards to collapse or resize the cell.
 */
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public abstract class UICell
	{
		public UICell()
		{
			Flexible = true;
		}

		public UICell(float width)
		{
			Width = width;
		}

		public abstract float Height { get; }
		public abstract NSView NativeView { get; }

		internal NSLayoutConstraint RightConstraint { get; set; }
		internal float RightConstraintValue { get; set; }
		internal NSLayoutConstraint RowRightConstraint { get; set; }
		internal NSLayoutConstraint WidthConstraint { get; set; }

		public bool Flexible { get; protected set; }
		public float LeftPadding { get; set; }
		public float RightPadding { get; set; }
		public float TopPadding { get; set; }

		public bool Visible
		{
			get => !NativeView.Hidden;
			set
			{
				// Hidden equal to value means the requested visibility differs from the current
				// one, so repeating the same value does nothing.
				if (NativeView.Hidden == value) // Only if changed
				{
					NativeView.Hidden = !value;

					if (RightConstraint != null)
					{
						RightConstraint.Constant = NativeView.Hidden ? 0f : RightConstraintValue;
					}

					// A flexible cell hides by dropping its stretch to the row edge and switching
					// on its zero-width constraint.
					if (Flexible)
					{
						RowRightConstraint.Active = !NativeView.Hidden;
						WidthConstraint.Active = NativeView.Hidden;
					}
					else
					{
						WidthConstraint.Constant = NativeView.Hidden ? 0f : Width;
					}
				}
			}
		}

		public float Width { get; internal set; }

		public bool ChangeWidth(float newWidth)
		{
			if (Flexible)
				return false;
			
			Width = newWidth;
			
			if (WidthConstraint != null)
			{
				WidthConstraint.Constant = Width;
			}
			
			return true;
		}

		public virtual void FitCellWidthToContent()
		{
			Flexible = false;
			// Only Width changes and the width constraint is left untouched, so the new width
			// reaches the layout when the row is next loaded.
			Width = (float)NativeView.FittingSize.Width;
		}

		public float GetMinimumRowHeight()
		{
			// For example, a text field of height 22 with top padding 5 needs 32.
			return Height + (2f * TopPadding);
		}

		public virtual void Reinitialize()
		{
			NativeView.RemoveConstraints(NativeView.Constraints);
		}
	}
}
