/*
 * Shows rows of key/value dictionaries in a scrollable, optionally sortable macOS table driven by
 * Cocoa bindings. Initialize builds the scroll view, the table and one column per tuple.
 * SetContent wraps each dictionary in a ListObject, then creates a new NSArrayController and binds
 * the table's content, selection and sort descriptors to it. The nested delegate builds each cell
 * view from the controller's arranged object for that row. The controller is null until SetContent
 * runs, so GetSelectedItem and SetSortDescriptor depend on SetContent having been called first.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Daldevel.UIGrid
{
	public class UIMultiColumnListCell : UIControlCell
    {
		NSArrayController nsArrayController;
		readonly NSMutableArray<ListObject> rows = new NSMutableArray<ListObject>();
		/// <summary>
		/// Item1 is the column identifier, the key looked up in each row dictionary and the sort
		/// key; Item2 is the header title; Item3 is the width, where zero or less means an
		/// automatic width.
		/// </summary>
		readonly (string, string, float)[] columns;
		readonly float height;

		public UIMultiColumnListCell(float width, float height, (string, string, float)[] columns, bool sort = true) : base(width)
		{
			this.height = height;
			this.columns = columns;
			Initialize(width, sort);
		}

		/// <summary>
		/// Initialize gets width 0 here, so every automatic column width is Math.Max(-32 / n, 30),
		/// which is 30.
		/// </summary>
		public UIMultiColumnListCell(float height, (string, string, float)[] columns, bool sort = true)
		{
			this.height = height;
			this.columns = columns;
			Initialize(sort: sort);
		}

		public override float Height => height;

		public NSArrayController NativeArrayController => nsArrayController;

		public override NSControl NativeControl => NativeTable;

		public NSScrollView NativeScroll { get; private set; }

		public NSTableView NativeTable { get; set; }

		public override NSView NativeView => NativeScroll;

		public ListObject GetSelectedItem()
		{
			// SelectedRow is -1 with no selection; the index is into the arranged, sorted order,
			// so it maps to the row shown rather than the insertion order in rows.
			if (NativeTable.SelectedRow != -1 && NativeTable.SelectedRow < NativeTable.RowCount)
			{
				return (ListObject)nsArrayController.ArrangedObjects()[NativeTable.SelectedRow];
			}

			return null;
		}

		public void SetContent(Dictionary<string, NSObject>[] items)
		{
			rows.RemoveAllObjects();

			foreach (var rowData in items)
			{
				NSMutableDictionary nsRowData = new NSMutableDictionary();

				foreach (var data in rowData)
				{
					nsRowData.Add((NSString)data.Key, data.Value);
				}

				ListObject dataObject = new ListObject(nsRowData);
				rows.Add(dataObject);
			}

			if (NativeTable.RowCount > 0)
			{
				NativeTable.SelectRow(0, false);
			}

			// AvoidsEmptySelection makes the controller keep a row selected whenever it has
			// content.
			nsArrayController = new NSArrayController
			{
				AvoidsEmptySelection = true,
				Content = rows,
			};

			NativeTable.Bind(new NSString("content"), nsArrayController, "arrangedObjects", new NSDictionary());
			NativeTable.Bind(new NSString("selectionIndexes"), nsArrayController, "selectionIndexes", new NSDictionary());
			// Binding sortDescriptors lets header clicks, which use each column's
			// SortDescriptorPrototype, re-sort the arranged objects.
			NativeTable.Bind(new NSString("sortDescriptors"), nsArrayController, "sortDescriptors", new NSDictionary());
		}

		public void SetSortDescriptor(NSSortDescriptor sortDescriptor, bool selectTop = true)
		{
			nsArrayController.SortDescriptors = new NSSortDescriptor[] { sortDescriptor };

			if (selectTop && NativeTable.RowCount > 0)
			{
				NativeTable.SelectRow(0, false);
			}
		}

		void Initialize(float width = 0, bool sort = true)
		{
			NativeScroll = new NSScrollView
			{
				BorderType = NSBorderType.BezelBorder,
				HasVerticalScroller = true,
				AutohidesScrollers = true,
			};

			NativeTable = new NSTableView
			{
				HeaderView = new NSTableHeaderView(),
				AllowsMultipleSelection = false,
				UsesAlternatingRowBackgroundColors = true,
				Delegate = new TableViewDelegate(this),
			};

			for (int i = 0; i < columns.Length; i++)
			{
				// Example of an automatic width: with width 400 and 3 columns, (400 - 32) / 3 is
				// about 122.7; with width 80, the result is 16, which is raised to the minimum of
				// 30.
				NSTableColumn column = new NSTableColumn(columns[i].Item1)
				{
					Width = columns[i].Item3 > 0 ? columns[i].Item3 : Math.Max((width - 32) / columns.Length, 30),
					Title = columns[i].Item2,
					Editable = false,
				};

				if (sort)
				{
					// The key path goes through the exported rowData property, so sorting compares
					// the dictionary value under this column's identifier.
					column.SortDescriptorPrototype = new NSSortDescriptor($"rowData.{columns[i].Item1}", true);
				}
				
				NativeTable.AddColumn(column);
			}

			NativeScroll.DocumentView = NativeTable;
			NativeScroll.TranslatesAutoresizingMaskIntoConstraints = false;
		}

		public class ListObject : NSObject
		{
			readonly NSMutableDictionary rowData;

			public ListObject(NSMutableDictionary data)
			{
				rowData = data;
			}

			/// <summary>
			/// Export exposes the property to key-value coding, so the "rowData.&lt;id&gt;" key
			/// paths used for sorting and cell bindings can resolve.
			/// </summary>
			[Export("rowData")]
			public NSDictionary RowData
			{
				get
				{
					return rowData;
				}
			}
		}

		public class TableViewDelegate : NSTableViewDelegate
		{
			readonly UIMultiColumnListCell container;

			public TableViewDelegate(UIMultiColumnListCell container)
			{
				this.container = container;
			}

			public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
			{
				NSTableCellView cell = new NSTableCellView(new CGRect(0, 0, 40, 24));
				// row is a position in the arranged, sorted order, matching the content binding.
				ListObject listObject = (ListObject)container.nsArrayController.ArrangedObjects()[row];

				if (listObject.RowData[tableColumn.Identifier] is NSButton)
				{
					NSButton nsButton = (NSButton)listObject.RowData[tableColumn.Identifier];

					nsButton.SetFrameSize(new CGSize(36, 16));
					nsButton.SetFrameOrigin(new CGPoint(0, 4));

					cell.AddSubview(nsButton);
				}
				else if (listObject.RowData[tableColumn.Identifier] is NSImage)
				{
					cell.ImageView = new NSImageView();
					// The table sets the cell's objectValue to the row's ListObject through the
					// content binding, so this path reaches the image for this column.
					cell.ImageView.Bind(new NSString("image"), cell, $"objectValue.rowData.{tableColumn.Identifier}", new NSDictionary());
					cell.ImageView.SetFrameSize(new CGSize(36, 16));
					cell.ImageView.SetFrameOrigin(new CGPoint(0, 4));
					cell.AddSubview(cell.ImageView);
				}
				else
				{
					cell.TextField = new NSTextField(new CGRect(2, 4, 36, 16))
					{
						AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable,
						DrawsBackground = false,
						Editable = false,
						Bordered = false,
					};

					// Without the key, the text field stays unbound and shows nothing.
					if (listObject.RowData.ContainsKey((NSString)tableColumn.Identifier))
					{
						cell.TextField.Bind(new NSString("value"), cell, $"objectValue.rowData.{tableColumn.Identifier}", new NSDictionary());
					}

					cell.AddSubview(cell.TextField);
				}

				return cell;
			}
		}
	}
}
