/*
 * Wraps a native tab view whose pages are UITabViewItem objects, each holding its own UIGrid.
 * AddTab builds an item, attaches its native page and records it in order. EmbedUnder adds the tab
 * view to a parent, embeds every recorded tab's grid into its page the first time it runs, then
 * pins the tab view with Auto Layout constraints whose offsets depend on tabless mode and on
 * neighbouring views. GetMinimumSize reports the larger of the current frame and each tab grid's
 * minimum size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
namespace Daldevel.UIGrid;

public class UITabView : BaseUIContainer
{
    private string identifier;

    private NFloat height;

    private bool isTabless;

    //base padding with tabs
    private const float PADDING = 20;

    /// <summary>
    /// Top offset in tabless mode when pinned to the parent, and the gap below a preceding view in
    /// tabbed mode.
    /// </summary>
    private const float TOPPADDING = 10;

    /// <summary>
    /// Set by the first EmbedUnder, so grids are embedded only once; tabs added afterwards are not
    /// loaded by later EmbedUnder calls.
    /// </summary>
    private bool tabsLoaded;

    private NFloat width;

    /// <summary>
    ///     Native view for tabview
    /// </summary>
    public NSTabView NativeTabView { get; private set; }

    /// <summary>
    ///     Collection of tabs in tabview
    /// </summary>
    public UITabViewItem[] Tabs => tabsList.ToArray();

    /// <summary>
    /// Tabs hands out a fresh array copy, so callers cannot change this list through it.
    /// </summary>
    private List<UITabViewItem> tabsList = [];

    /// <summary>
    ///     Create new tab view
    /// </summary>
    public UITabView(string identifier, bool tabless = false)
    {
        Initialize(identifier, tabless);
    }

    /// <summary>
    ///     Add a tab to the tab view
    /// </summary>
    public UITabViewItem AddTab(string title)
    {
        // The tab view's identifier is passed on as the item's grid name.
        var tabItem = new UITabViewItem(title, identifier);
        NativeTabView.Add(tabItem.NativeTabViewItem);
        tabsList.Add(tabItem);
        return tabItem;
    }

    /// <summary>
    ///     Get the size of the smallest possible frame that will
    ///     contain all elements in the tabview with padding.
    /// </summary>
    public override CGSize GetMinimumSize(bool excludeWidthPadding = false, bool includeHeightOfHidden = false)
    {
        // Starting from the current native frame means the result is never smaller than that
        // frame. Example: frame 300x200 with grids 250x260 and 320x100 gives 320x260, then 335x300
        // in tabbed mode.
        var width = NativeTabView.Frame.Width;
        var height = NativeTabView.Frame.Height;
        foreach (var tab in tabsList)
        {
            var tabSize = tab.TabGrid.GetMinimumSize();
            width = width <= tabSize.Width ? tabSize.Width : width;
            height = height <= tabSize.Height ? tabSize.Height : height;
        }

        // Tabbed mode adds a fixed 15 wide and 40 high for the tab strip and border; tabless mode
        // returns the raw maximum.
        if (!isTabless)
        {
            width = width + 15;
            height = height + 40;
        }

        return new CGSize(width, height);
    }

    /// <summary>
    ///     Select a tab
    /// </summary>
    public void SelectTab(UITabViewItem item)
    {
        NativeTabView.Select(item.NativeTabViewItem);
    }

    private void LoadTabViews()
    {
        foreach (var tab in tabsList) tab.LoadTabView();
    }

    public override NSView EmbedUnder(NSView parentView, NSView topView = null, NSView bottomView = null)
    {
        parentView.AddSubview(NativeTabView);

        if (!tabsLoaded)
        {
            LoadTabViews();
            tabsLoaded = true;
        }

        // No top view: 20 below the parent's top, or 10 when tabless. With a top view: 10 below
        // its bottom, or flush when tabless.
        var topConstraint = topView == null
            ? NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Top, NSLayoutRelation.Equal,
                parentView, NSLayoutAttribute.Top, 1,
                isTabless ? TOPPADDING : PADDING)
            : NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Top, NSLayoutRelation.Equal,
                topView, NSLayoutAttribute.Bottom, 1, isTabless ? 0 : TOPPADDING);

        // Negative constants place the tab view's bottom above the anchor: 20 (or 5 tabless) above
        // the parent's bottom, or 20 (flush tabless) above a following view's top.
        var bootomConstraint = bottomView == null
            ? NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Bottom, NSLayoutRelation.Equal,
                parentView, NSLayoutAttribute.Bottom, 1, isTabless ? -5 : -20)
            : NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Bottom,
                NSLayoutRelation.Equal,
                bottomView, NSLayoutAttribute.Top, 1, isTabless ? 0 : -PADDING);


        // Left and right are inset 20 from the parent in tabbed mode and flush when tabless.
        parentView.AddConstraints([
            NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Left, NSLayoutRelation.Equal,
                parentView, NSLayoutAttribute.Left, 1, isTabless ? 0 : 20),
            topConstraint,
            NSLayoutConstraint.Create(NativeTabView, NSLayoutAttribute.Right, NSLayoutRelation.Equal,
                parentView, NSLayoutAttribute.Right, 1, isTabless ? 0 : -20),
            bootomConstraint
        ]);
        // Returning the native view lets the caller use it as the top or bottom anchor for
        // neighbouring elements.
        return NativeTabView;
    }

    private void Initialize(string identifier, bool tabless)
    {
        isTabless = tabless;
        this.identifier = identifier;

        var tabType = isTabless ? NSTabViewType.NoTabsNoBorder : NSTabViewType.TopTabsBezelBorder;

        // Autoresizing translation is turned off so that only the constraints added in EmbedUnder
        // position the view.
        var customTabView = new TabView
        {
            TranslatesAutoresizingMaskIntoConstraints = false,
            TabViewType = tabType,
            IdentifierLabel = this.identifier
        };

        NativeTabView = customTabView;
    }

    /// <summary>
    /// Subclass exists to carry IdentifierLabel into Description and ToString; each constructor
    /// only forwards to NSTabView.
    /// </summary>
    private class TabView : NSTabView
    {
        public TabView() : base()
        {
        }

        public TabView(CGRect framerect) : base(framerect)
        {
        }

        public TabView(IntPtr intPtr) : base((ObjCRuntime.NativeHandle)intPtr)
        {
        }

        public TabView(NSCoder coder) : base(coder)
        {
        }

        public TabView(NSObjectFlag t) : base(t)
        {
        }

        /// <summary>
        ///     Description for debug logging
        /// </summary>
        public override string Description
        {
            get
            {
                // Without a label the native description is kept.
                if (string.IsNullOrEmpty(IdentifierLabel))
                    return base.Description;
                return
                    $"<{nameof(UITabView)}: {IdentifierLabel}>";
            }
        }

        public string IdentifierLabel { get; set; }

        /// <summary>
        ///     ToString for debug logging
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(IdentifierLabel))
                return base.ToString();
            return $"<{nameof(UITabView)}: {IdentifierLabel}>";
        }
    }
}
