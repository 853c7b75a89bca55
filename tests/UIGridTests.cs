using AppKit;
using Daldevel.UIGrid;
using Foundation;

namespace Daldevel.Tests
{
    using UIGrid = Daldevel.UIGrid.UIGrid;

    public class UIGridTests
    {
        static NSLayoutConstraint Constraint(NSView view, NSLayoutAttribute attribute) => view.Constraints.Single(c => c.FirstItem == view && c.FirstAttribute == attribute);

        static double Height(NSView view) => (double)Constraint(view, NSLayoutAttribute.Height).Constant;

        static double Width(UICell cell) => (double)Constraint(cell.NativeView, NSLayoutAttribute.Width).Constant;

        static (double, double) Size(BaseUIContainer container) => ((double)container.GetMinimumSize().Width, (double)container.GetMinimumSize().Height);

        [Fact]
        public void FormIsLaidOutAndMeasured()
        {
            var grid = new UIGrid("connection");
            var box = grid.CreateBox("Host");
            box.CreateStandardRow(new UILabelCell("Name", 80), new UITextFieldCell("server01"));
            box.CreateStandardRow(new UILabelCell("Port", 80), new UINumFieldCell(60, 1, 65535), new UICheckBoxCell("Secure", 70));

            // Widest row 88 + 68 + 78, box padding 2 x 20, border 2 x 20; rows 2 x 32, padding 2 x 15, title 10, border 2 x 20.
            Assert.Equal((314, 144), Size(grid));

            var window = new NSView();
            var scrollView = grid.EmbedUnder(window);
            Assert.Equal(new[] { scrollView }, window.Subviews);
            Assert.Equal(4, window.Constraints.Count(c => c.FirstItem == scrollView && c.SecondItem == window));
            Assert.Equal(new[] { box.NativeBox }, grid.GetView().DocumentView.Subviews);
            Assert.Equal(104, Height(box.NativeBox));
        }

        [Fact]
        public void HiddenRowsBoxesAndCellsCollapse()
        {
            var grid = new UIGrid("options");
            var box = grid.CreateBox();
            var name = new UITextFieldCell(100);
            var row = box.CreateStandardRow(new UILabelCell("Name", 80), name);
            var flexible = new UITextFieldCell();
            box.CreateCheckboxRow(new UICheckBoxCell("Secure", 70), flexible);
            var other = grid.CreateBox(true);
            other.CreateStandardRow(new UISpaceCell(10));
            grid.GetView();

            row.Visible = false;
            Assert.Equal(0, Height(row.NativeRow));
            Assert.Equal(50, Height(box.NativeBox));
            Assert.Equal((236, 140), Size(grid));

            other.Visible = false;
            Assert.Equal(0, Height(other.NativeBox));
            Assert.Equal((236, 58), Size(grid));
            Assert.Equal(172, (double)grid.GetMinimumSize(false, true).Height);

            // A fixed cell's width goes to 0; a flexible cell's zero width turns on.
            name.Visible = false;
            Assert.Equal(0, Width(name));
            flexible.Visible = false;
            Assert.True(Constraint(flexible.NativeView, NSLayoutAttribute.Width).Active);
            name.Visible = true;
            Assert.True(name.ChangeWidth(150));
            Assert.Equal(150, Width(name));
            Assert.False(flexible.ChangeWidth(150));
        }

        [Fact]
        public void TabsHoldOneGridEach()
        {
            var tabs = new UITabView("settings");
            var general = tabs.AddTab("General");
            general.TabGrid.CreateBox().CreateStandardRow(new UILabelCell("Title", 200), new UITextFieldCell(120));
            var advanced = tabs.AddTab("Advanced");
            advanced.TabGrid.CreateBox(true).CreateCheckboxRow(new UICheckBoxCell("Verbose", 100));

            // The largest tab (376 x 62 and 188 x 90) plus the tab frame (15 x 40).
            Assert.Equal((391, 130), Size(tabs));

            tabs.EmbedUnder(new NSView());
            Assert.Equal(new[] { general.TabGrid.GetView() }, general.NativeTabViewItem.View.Subviews);
            Assert.Equal(new[] { advanced.TabGrid.GetView() }, advanced.NativeTabViewItem.View.Subviews);
            Assert.Same(general.NativeTabViewItem, tabs.NativeTabView.Selected);
            tabs.SelectTab(advanced);
            Assert.Same(advanced.NativeTabViewItem, tabs.NativeTabView.Selected);
        }

        [Fact]
        public void ListsShowTheirContentAndSelection()
        {
            var list = new UIListCell(200, 100);
            list.SetContent([new UIListCell.ListObject("alpha"), new UIListCell.ListObject("beta", 2)]);
            Assert.Equal("alpha", list.GetSelectedSearchedItem().Name);
            list.NativeTable.SelectRow(1, false);
            Assert.Equal(2, list.GetSelectedSearchedItem().Tag);
            list.SetContent([]);
            Assert.Null(list.GetSelectedSearchedItem());

            var hosts = new UIMultiColumnListCell(300, 100, [("name", "Name", 0f), ("port", "Port", 0f)]);
            hosts.SetContent([
                new() { ["name"] = new NSString("web"), ["port"] = (NSNumber)443 },
                new() { ["name"] = new NSString("rdp"), ["port"] = (NSNumber)3389 },
                new() { ["name"] = new NSString("ssh"), ["port"] = (NSNumber)22 },
            ]);
            Assert.Equal("web", hosts.GetSelectedItem().RowData["name"].ToString());
            hosts.SetSortDescriptor(new NSSortDescriptor("rowData.name", true));
            Assert.Equal("rdp", hosts.GetSelectedItem().RowData["name"].ToString());
            hosts.SetSortDescriptor(new NSSortDescriptor("rowData.port", false), false);
            Assert.Equal("rdp", hosts.GetSelectedItem().RowData["name"].ToString());
            hosts.NativeTable.SelectRow(2, false);
            Assert.Equal("ssh", hosts.GetSelectedItem().RowData["name"].ToString());

            // a list without a width has columns of the least width, whatever its height
            Assert.Equal(30, new UIMultiColumnListCell(300, [("name", "Name", 0f)]).NativeTable.TableColumns()[0].Width);
        }

        [Fact]
        public void RowWithTwoFlexibleCellsThrows()
        {
            var grid = new UIGrid("broken");
            grid.CreateBox().CreateStandardRow(new UITextFieldCell(), new UISearchFieldCell());

            var error = Assert.Throws<Exception>(() => grid.GetView());
            Assert.Equal("A single UIRow cannot contain more than 1 flexible cell", error.Message);
        }
    }
}
