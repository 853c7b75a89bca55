/*
 * Holds the cells of one row and lays them out left to right inside a fixed-height native view.
 * Load gives each cell its width and height constraints and chains each cell's left edge to the
 * previous cell's right edge. When the row has a flexible cell, Load also pins the last cell to
 * the row's right edge, so that the flexible cell absorbs the spare width. The constraints it
 * builds are stored on the cells and the row so that visibility changes can later collapse them,
 * and VisibilityChanged lets the owning box resize.
 */
using System;
using System.Collections.Generic;
using AppKit;

namespace Daldevel.UIGrid
{
	public class UIRow
	{
		private readonly List<UICell> cells = new List<UICell>();

		public UIRow(float height)
		{
			Height = height;

			NativeRow = new NSView
			{
				TranslatesAutoresizingMaskIntoConstraints = false
			};
		}

		internal event EventHandler VisibilityChanged;

		public float Height { get; }
		public NSView NativeRow { get; private set; }

		public bool Visible
		{
			get => !NativeRow.Hidden;
			set
			{
				// A hidden row keeps its place in the chain, but its height constraint drops to 0;
				// the event then lets the box recompute its own height.
				NativeRow.Hidden = !value;

				if (HeightConstraint != null)
				{
					HeightConstraint.Constant = Visible ? Height : 0f;
				}

				VisibilityChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal NSLayoutConstraint BottomConstraint { get; set; }
		internal NSLayoutConstraint HeightConstraint { get; set; }

		public void AddCell(UICell cell)
		{
			cells.Add(cell);
		}

		public void AddCells(params UICell[] cells)
		{
			this.cells.AddRange(cells);
		}

		internal float GetMinimumWidth()
		{
			// A flexible cell's Width is 0 unless set, so it adds only its padding. Example: a
			// fixed 100-wide text field and a flexible one, each with right padding 8, need 100 +
			// 8 + 8 = 116.
			float rowWidth = 0;

			foreach (UICell cell in cells)
			{
				rowWidth += cell.LeftPadding + cell.Width + cell.RightPadding;
			}

			return rowWidth;
		}

		internal NSView Load()
		{
			NSView rowView = NativeRow;

			rowView.RemoveConstraints(rowView.Constraints);

			HeightConstraint = NSLayoutConstraint.Create(rowView, NSLayoutAttribute.Height,
				NSLayoutRelation.Equal, 1f, Visible ? Height : 0f);

			float rowWidth = GetMinimumWidth();
			
			rowView.AddConstraints(
			[
				NSLayoutConstraint.Create(rowView, NSLayoutAttribute.Width,
					NSLayoutRelation.GreaterThanOrEqual, 1f, rowWidth),
				HeightConstraint
			]);

			NSView viewAbove = rowView;
			UICell cellAbove = null;
			NSLayoutAttribute attributeAbove = NSLayoutAttribute.Left;

			UICell flexibleCell = null;

			for (int i = 0; i < cells.Count; i++)
			{
				UICell cell = cells[i];

				// Reinitialize clears constraints left on the cell view by an earlier Load, so
				// they are not duplicated.
				cell.Reinitialize();

				NSView cellView = cell.NativeView;

				rowView.AddSubview(cellView);

				if (cell.Flexible)
				{
					if (flexibleCell != null)
					{
						throw new Exception("A single UIRow cannot contain more than 1 flexible cell");
					}

					// The zero-width constraint starts inactive; UICell.Visible turns it on only
					// while the flexible cell is hidden.
					cell.WidthConstraint = NSLayoutConstraint.Create(cellView, NSLayoutAttribute.Width,
						NSLayoutRelation.Equal, 1f, 0f);
					
					cellView.AddConstraint(cell.WidthConstraint);
					
					cell.WidthConstraint.Active = false;

					flexibleCell = cell;
				}
				else
				{
					cell.WidthConstraint = NSLayoutConstraint.Create(cellView, NSLayoutAttribute.Width,
						NSLayoutRelation.Equal, 1f, cell.Width);

					cellView.AddConstraint(cell.WidthConstraint);
				}

				cellView.AddConstraint(NSLayoutConstraint.Create(cellView, NSLayoutAttribute.Height,
					NSLayoutRelation.Equal, 1f, cell.Height));

				// The gap is this cell's left padding plus the previous cell's right padding, e.g.
				// 0 + 8 = 8 between two text fields; the first cell uses only its own left padding
				// from the row's left edge.
				float horizontalPadding = cell.LeftPadding + (cellAbove == null ? 0f : cellAbove.RightPadding);

				var rightConstraint = NSLayoutConstraint.Create(cellView, NSLayoutAttribute.Left,
					NSLayoutRelation.Equal, viewAbove, attributeAbove, 1f, horizontalPadding);

				// The constraint is kept on the previous cell, so hiding that cell collapses the
				// gap to its right.
				if (cellAbove != null)
				{
					cellAbove.RightConstraintValue = horizontalPadding;
					cellAbove.RightConstraint = rightConstraint;
				}

				rowView.AddConstraints(
				[
					rightConstraint,
					NSLayoutConstraint.Create(cellView, NSLayoutAttribute.Top,
						NSLayoutRelation.Equal, rowView, NSLayoutAttribute.Top, 1f, cell.TopPadding)
				]);

				viewAbove = cellView;
				cellAbove = cell;
				attributeAbove = NSLayoutAttribute.Right;
			}

			if (flexibleCell != null)
			{
				// Storing this constraint on the flexible cell lets hiding that cell drop the
				// stretch, even when the flexible cell is not the last one.
				flexibleCell.RowRightConstraint = NSLayoutConstraint.Create(viewAbove, NSLayoutAttribute.Right,
					NSLayoutRelation.Equal, rowView, NSLayoutAttribute.Right, 1f, -cellAbove.RightPadding);

				rowView.AddConstraint(flexibleCell.RowRightConstraint);
			}

			return rowView;
		}
	}
}
