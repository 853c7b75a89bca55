using AppKit;

namespace Daldevel.UIGrid;

//Simple wrapper around NSTabViewItem to make smaller details easier
public class UITabViewItem
{
    public UITabViewItem(string title, string className)
    {
        Initalize(title, className);
    }

    /// <summary>
    ///     Native tab view item for modification
    /// </summary>
    public NSTabViewItem NativeTabViewItem { get; private set; }

    public UIGrid TabGrid { get; private set; }

    /// <summary>
    ///     Loads view of a grid into a native tab view item
    /// </summary>
    public void LoadTabView()
    {
        // UITabView calls this only once, on its first embed.
        TabGrid.EmbedUnder(NativeTabViewItem.View);
    }

    private void Initalize(string title, string className)
    {
        NativeTabViewItem = new NSTabViewItem
        {
            Label = title
        };

        // The grid is named with the owning tab view's identifier, shared by all its tabs.
        TabGrid = new UIGrid(className);
    }
}
