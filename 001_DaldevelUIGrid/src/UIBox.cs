/*
 * Groups rows into one native view and sizes it with Auto Layout; the view is an NSBox when the
 * box is bordered or titled, otherwise a plain view. Rows are added through the Create methods,
 * and Load then stacks them from the bottom up inside the box, fixing the box height to the sum of
 * visible row heights plus padding. The grid that owns the box assigns BottomConstraint after
 * Load. The Visible setter and row visibility events then collapse or restore that spacing and the
 * height constraint, so a hidden box or row takes no vertical space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public class UIBox
	{
		private const float CHECKBOX_ROW_HEIGHT = 20f;
		private const float HORIZONTAL_PADDING = 20f;
		private const float STANDARD_ROW_HEIGHT = 32f;
		private const float TITLE_HEIGHT = 10f;
		private const float VERTICAL_PADDING = 15f;

		private readonly bool bordered;
		private readonly List<UIRow> rows = new List<UIRow>();

		private NSLayoutConstraint bottomConstraint;
		/// <summary>
		/// Original constant of BottomConstraint, restored when the box is shown again; it holds a
		/// negative offset, e.g. -8 for the spacing between boxes.
		/// </summary>
		private float bottomPadding;

		public UIBox(bool bordered = false)
		{
			this.bordered = bordered;

			NativeBox = bordered
				? new NSBox
				{
					Title = string.Empty,
					TitlePosition = NSTitlePosition.NoTitle,
					TranslatesAutoresizingMaskIntoConstraints = false
				}
				: new NSView
				{
					TranslatesAutoresizingMaskIntoConstraints = false
				};
		}

		/// <summary>
		/// A titled box is always bordered; a null title becomes empty, which GetHeight and
		/// GetMinimumSize treat as untitled.
		/// </summary>
		public UIBox(string title)
		{
			bordered = true;
			NativeBox = new NSBox
			{
				Title = title ?? string.Empty,
				TranslatesAutoresizingMaskIntoConstraints = false
			};
		}

		public bool Bordered => bordered;
		public NSView NativeBox { get; private set; }

		public string Title => (NativeBox as NSBox)?.Title;

		public bool Visible
		{
			get => !NativeBox.Hidden;
			set
			{
				NativeBox.Hidden = !value;

				// Hiding sets the gap to the neighbouring view to 0 so no spacing is left behind;
				// showing puts back the saved bottomPadding.
				if (BottomConstraint != null)
				{
					BottomConstraint.Constant = Visible ? bottomPadding : 0f;
				}

				AdjustHeight();

				if (NativeBox is NSBox nsBox)
				{
					nsBox.TitlePosition = Visible && !string.IsNullOrEmpty(nsBox.Title)
						? NSTitlePosition.AtTop
						: NSTitlePosition.NoTitle;

					nsBox.ContentViewMargins = new CGSize(5f, Visible ? 5 : 0);
					nsBox.BorderWidth = Visible ? 1 : 0;
				}
			}
		}

		internal NSLayoutConstraint BottomConstraint
		{
			get => bottomConstraint;
			// Capturing the constant here makes the value set at creation the one Visible
			// restores; a box already hidden when the constraint is attached gets its gap zeroed
			// at once.
			set
			{
				bottomConstraint = value;
				bottomPadding = bottomConstraint != null ? (float)bottomConstraint.Constant : 0f;

				if (!Visible && bottomConstraint != null)
				{
					bottomConstraint.Constant = 0;
				}
			}
		}

		internal NSLayoutConstraint HeightConstraint { get; set; }

		public UIRow CreateCheckboxRow(params UICell[] cells)
		{
			UIRow row = new UIRow(CHECKBOX_ROW_HEIGHT);
			return AddRow(row, cells);
		}

		/// <summary>
		/// Because cells follow height as a params array, callers must pass a height explicitly to
		/// supply cells.
		/// </summary>
		public UIRow CreateRow(float height = STANDARD_ROW_HEIGHT, params UICell[] cells)
		{
			UIRow row = new UIRow(height);
			return AddRow(row, cells);
		}

		public UIRow CreateStandardRow(params UICell[] cells)
		{
			UIRow row = new UIRow(STANDARD_ROW_HEIGHT);
			return AddRow(row, cells);
		}

		/// <summary>
		/// Width is the widest row plus 20 on each side and counts hidden rows; height sums visible
		/// rows (or all when asked) plus 15 top and bottom and 10 for a title. Example: rows of 32
		/// and 20 with a title give 52 + 30 + 10 = 92.
		/// </summary>
		internal CGSize GetMinimumSize(bool includeHeightOfHidden = false)
		{
			float minRowWidth = 0f;
			float totalHeight = 0f;

			foreach (UIRow row in rows)
			{
				float rowWidth = row.GetMinimumWidth();

				if (minRowWidth < rowWidth)
				{
					minRowWidth = rowWidth;
				}

				if (row.Visible || includeHeightOfHidden)
				{
					totalHeight += row.Height;
				}
			}

			minRowWidth += HORIZONTAL_PADDING * 2f;
			totalHeight += VERTICAL_PADDING * 2f;

			if (!string.IsNullOrEmpty(Title))
			{
				totalHeight += TITLE_HEIGHT;
			}

			return new CGSize(minRowWidth, totalHeight);
		}

		internal NSView Load()
		{
			NSView boxView = NativeBox;

			// Clearing the box view's own constraints lets Load run again without duplicating the
			// height, width and row constraints from an earlier call.
			boxView.RemoveConstraints(boxView.Constraints);

			HeightConstraint = NSLayoutConstraint.Create(boxView, NSLayoutAttribute.Height,
				NSLayoutRelation.Equal, 1f, Visible ? GetHeight() : 0f);

			float containerWidth = (float)GetMinimumSize().Width;

			boxView.AddConstraints(
			[
				NSLayoutConstraint.Create(boxView, NSLayoutAttribute.Width,
					NSLayoutRelation.GreaterThanOrEqual, 1f, containerWidth),
				HeightConstraint
			]);

			NSView viewAbove = boxView;
			NSLayoutAttribute attributeAbove = NSLayoutAttribute.Bottom;
			float padding = VERTICAL_PADDING;
			Stack<NSView> viewStack = new Stack<NSView>();

			// Rows are chained upward from the last: the last row's bottom sits 15 above the box
			// bottom, and each earlier row's bottom meets the top of the row after it with no gap;
			// the first row's top is left to the height constraint.
			for (int i = rows.Count - 1; i >= 0; i--)
			{
				UIRow row = rows[i];
				NSView rowView = row.Load();

				viewStack.Push(rowView);

				row.BottomConstraint = NSLayoutConstraint.Create(rowView, NSLayoutAttribute.Bottom,
					NSLayoutRelation.Equal, viewAbove, attributeAbove,
					1f, -padding);

				boxView.AddConstraints(
				[
					row.BottomConstraint,
					NSLayoutConstraint.Create(rowView, NSLayoutAttribute.Left,
						NSLayoutRelation.Equal, boxView, NSLayoutAttribute.Left, 1f, HORIZONTAL_PADDING),
					NSLayoutConstraint.Create(rowView, NSLayoutAttribute.Right,
						NSLayoutRelation.Equal, boxView, NSLayoutAttribute.Right, 1f, -HORIZONTAL_PADDING)
				]);

				viewAbove = rowView;
				attributeAbove = NSLayoutAttribute.Top;
				padding = 0f;
			}

			// The stack reverses the backward loop, so subviews are added in the rows' list order.
			while (viewStack.Count > 0)
			{
				boxView.AddSubview(viewStack.Pop());
			}

			return boxView;
		}

		private UIRow AddRow(UIRow row, UICell[] cells)
		{
			// Subscribing lets a row that is hidden or shown later resize the box through
			// AdjustHeight.
			row.VisibilityChanged += RowVisibilityChanged;

			rows.Add(row);

			if (cells != null && cells.Length > 0)
			{
				row.AddCells(cells);
			}

			return row;
		}

		private void AdjustHeight()
		{
			// HeightConstraint exists only after Load, so visibility changes before that have no
			// layout effect here.
			if (HeightConstraint != null)
			{
				HeightConstraint.Constant = Visible ? GetHeight() : 0f;
			}
		}

		private float GetHeight()
		{
			float boxHeight = VERTICAL_PADDING * 2f + rows.Sum(row => row.Visible ? row.Height : 0f);

			if (!string.IsNullOrEmpty(Title))
			{
				boxHeight += TITLE_HEIGHT;
			}

			return boxHeight;
		}

		private void RowVisibilityChanged(object sender, EventArgs args)
		{
			AdjustHeight();
		}
	}
}
