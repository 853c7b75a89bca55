/*
 * Shows a single-column list of named items with no header, inside a scroll view, driven by Cocoa
 * bindings. The items live in a mutable array that an NSArrayController uses as its content. The
 * table's content and selection are bound to that controller. The delegate builds each row's text
 * field bound to the row object's name. SetContent replaces the items, and GetSelectedSearchedItem
 * maps the table's selected row back to the controller's arranged objects.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Daldevel.UIGrid
{
	public class UIListCell : UIControlCell
    {
		NSArrayController itemsArray;
		readonly NSMutableArray<ListObject> items = new NSMutableArray<ListObject>();
		readonly float height;

		public UIListCell(float width, float height) : base(width)
		{
			this.height = height;
			Initialize(width, height);
		}

		public override float Height => height;

		public NSArrayController NativeArrayController => itemsArray;

		public override NSControl NativeControl => NativeTable;

		public NSScrollView NativeScroll { get; private set; }

		public NSTableView NativeTable { get; set; }

		public override NSView NativeView => NativeScroll;

		public ListObject GetSelectedSearchedItem()
		{
			// SelectedRow is -1 when nothing is selected. The upper check keeps the index within
			// the rows the table currently shows.
			if (NativeTable.SelectedRow == -1 || NativeTable.SelectedRow >= NativeTable.RowCount) return null;

			// This indexes the arranged objects rather than the raw items array. The table's
			// content is bound to arrangedObjects, so this returns the item actually shown at that
			// row.
			return itemsArray.ArrangedObjects().Cast<ListObject>().ToArray()[NativeTable.SelectedRow];
		}

		public void SetContent(ListObject[] items)
		{
			// The same array instance is reused and emptied first, so an empty input leaves an
			// empty list. items must not be null, because its Length is read.
			this.items.RemoveAllObjects();

			if (items.Length > 0)
			{
				this.items.AddObjects(items);

				if (NativeTable.RowCount > 0)
				{
					NativeTable.SelectRow(0, false);
				}
			}

			// Assigning Content again makes the controller pick up the refilled array.
			itemsArray.Content = this.items;
		}

		void Initialize(float width, float height)
		{
			NativeScroll = new NSScrollView(new CGRect(0, 0, width, height))
			{
				BorderType = NSBorderType.BezelBorder,
				HasVerticalScroller = true,
				AutohidesScrollers = true,
			};

			NativeTable = new NSTableView(new CGRect(0, 0, width, height))
			{
				HeaderView = null,
				AllowsMultipleSelection = false,
				UsesAlternatingRowBackgroundColors = true,
				Delegate = new TableViewDelegate(this),
			};

			NSTableColumn column = new NSTableColumn("SingleColumn")
			{
				Width = width - 12,
			};
			// The delegate reads this identifier to build the key path objectValue.name. That path
			// matches the exported Name property.
			column.HeaderCell.Identifier = "name";
			column.Editable = false;
			
			NativeTable.AddColumn(column);

			// AvoidsEmptySelection keeps a row selected whenever the controller has content.
			itemsArray = new NSArrayController
			{
				AvoidsEmptySelection = true,
				Content = items,
			};

			// The table displays and selects through the controller, so its selection stays in
			// step with arrangedObjects.
			NativeTable.Bind(new NSString("content"), itemsArray, "arrangedObjects", new NSDictionary());
			NativeTable.Bind(new NSString("selectionIndexes"), itemsArray, "selectionIndexes", new NSDictionary());

			NativeScroll.DocumentView = NativeTable;
			NativeScroll.TranslatesAutoresizingMaskIntoConstraints = false;
		}

		public class ListObject : NSObject
		{
			string name;

			public ListObject(string name)
			{
				Name = name;
			}

			public ListObject(string name, object tag)
			{
				Name = name;
				Tag = tag;
			}

			[Export("name")]
			public string Name
			{
				get
				{
					return name;
				}

				set
				{
					// WillChangeValue and DidChangeValue notify key-value observers, so a bound
					// text field refreshes when Name changes.
					WillChangeValue("name");
					name = value;
					DidChangeValue("name");
				}
			}

			/// <summary>
			/// Tag carries any caller value alongside the displayed name.
			/// </summary>
			public object Tag { get; set; }
		}

		public class TableViewDelegate : NSTableViewDelegate
		{
			readonly UIListCell container;

			public TableViewDelegate(UIListCell container)
			{
				this.container = container;
			}

			public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
			{
				// Each call builds a new cell view and text field.
				NSTableCellView cell = new NSTableCellView(new CGRect(0, 0, 40, 24));

				cell.TextField = new NSTextField(new CGRect(2, 4, 36, 16))
				{
					AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable,
					DrawsBackground = false,
					Editable = false,
					Bordered = false,
				};

				// The binding path is objectValue followed by the column's header identifier,
				// which here gives objectValue.name.
				cell.TextField.Bind(new NSString("value"), cell, $"objectValue.{tableColumn.HeaderCell.Identifier}", new NSDictionary());
				
				cell.AddSubview(cell.TextField);

				return cell;
			}
		}
	}
}
