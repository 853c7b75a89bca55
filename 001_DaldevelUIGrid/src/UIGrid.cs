/*
 * Keeps an ordered list of boxes and builds, once, a scroll view whose document view stacks them
 * vertically with Auto Layout. GetView creates and caches that view: it calls each box's Load,
 * wires the boxes from the bottom up and assigns each box's BottomConstraint, so boxes created
 * after the first GetView are not laid out. EmbedUnder places the cached scroll view inside a
 * parent, between optional views above and below. GetMinimumSize reports the space the boxes need,
 * and the nested ClipView and ScrollView customise scrolling and debug descriptions.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Daldevel.UIGrid
{
	public class UIGrid : BaseUIContainer
	{
		private const float PADDING = 20f;
		private const float SPACING = 8f;

		private readonly List<UIBox> boxes = new List<UIBox>();
		private readonly string identifier;
		private NSScrollView gridView;

		public UIGrid(string identifier)
		{
			this.identifier = identifier;
		}

		public UIBox CreateBox(bool bordered = false)
		{
			UIBox box = new UIBox(bordered);
			boxes.Add(box);
			return box;
		}

		public UIBox CreateBox(string title)
		{
			UIBox box = title == null ? new UIBox(false) : new UIBox(title);
			boxes.Add(box);
			return box;
		}

		public override NSView EmbedUnder(NSView parentView, NSView topView = null, NSView bottomView = null)
		{
			NSScrollView scrollView = GetView();

			parentView.AddSubview(scrollView);

			// Without a top view the scroll view is pinned to the parent's top edge; without a
			// bottom view it is pinned to the parent's bottom.
			NSLayoutConstraint topConstraint = topView != null
				? NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Top, NSLayoutRelation.Equal,
					topView, NSLayoutAttribute.Bottom, 1f, 0)
				: NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Top, NSLayoutRelation.Equal,
					parentView, NSLayoutAttribute.Top, 1f, 0);

			NSLayoutConstraint bottomConstraint = bottomView != null
				? NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Bottom, NSLayoutRelation.Equal,
					bottomView, NSLayoutAttribute.Top, 1f, 0)
				: NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Bottom, NSLayoutRelation.Equal,
					parentView, NSLayoutAttribute.Bottom, 1f, 0);

			parentView.AddConstraints(
			[
				NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Left, NSLayoutRelation.Equal,
					parentView, NSLayoutAttribute.Left, 1f, 0),
				topConstraint,
				NSLayoutConstraint.Create(scrollView, NSLayoutAttribute.Right, NSLayoutRelation.Equal,
					parentView, NSLayoutAttribute.Right, 1f, 0),
				bottomConstraint
			]);

			return scrollView;
		}

		public NSScrollView GetView()
		{
			// Returning the cached view means later calls never rebuild the layout.
			if (gridView != null)
				return gridView;

			gridView = new ScrollView
			{
				BorderType = NSBorderType.NoBorder,
				HasVerticalScroller = true,
				HasHorizontalRuler = true,
				DrawsBackground = false,
				AutohidesScrollers = true,
				TranslatesAutoresizingMaskIntoConstraints = false,
				ContentView = new ClipView(),
				IdentifierLabel = identifier
			};

			NSView documentView = new NSView
			{
				TranslatesAutoresizingMaskIntoConstraints = false
			};

			gridView.DocumentView = documentView;

			NSLayoutConstraint documentRight = NSLayoutConstraint.Create(documentView, NSLayoutAttribute.Right,
				NSLayoutRelation.Equal, gridView.ContentView, NSLayoutAttribute.Right, 1f, 0f);

			// At 750 this constraint is below required priority, so the document's minimum width
			// wins when the clip view is narrower and the content scrolls horizontally; otherwise
			// the document tracks the clip view's width.
			documentRight.Priority = 750f;

			gridView.ContentView.AddConstraints(
			[
				NSLayoutConstraint.Create(documentView, NSLayoutAttribute.Left, NSLayoutRelation.Equal,
					gridView.ContentView, NSLayoutAttribute.Left, 1f, 0f),
				NSLayoutConstraint.Create(documentView, NSLayoutAttribute.Top, NSLayoutRelation.Equal,
					gridView.ContentView, NSLayoutAttribute.Top, 1f, 0f),
				documentRight
			]);

			// Passing true as the first argument leaves the side padding of bordered boxes out of
			// this minimum width.
			float containerWidth = (float)GetMinimumSize(true).Width;

			documentView.AddConstraint(NSLayoutConstraint.Create(documentView, NSLayoutAttribute.Width,
				NSLayoutRelation.GreaterThanOrEqual, 1f, containerWidth));

			UIBox lastBox = null;
			NSView viewAbove = documentView;
			NSLayoutAttribute attributeAbove = NSLayoutAttribute.Bottom;
			Stack<NSView> viewStack = new Stack<NSView>();

			for (int i = boxes.Count - 1; i >= 0; i--)
			{
				UIBox box = boxes[i];
				// Only the last box gets edge padding, 20 below it when bordered and 0 otherwise;
				// every other box sits 8 above the next one.
				float padding = i == boxes.Count - 1 ? (box.Bordered ? PADDING : 0f) : SPACING;
				NSView boxView = box.Load();

				viewStack.Push(boxView);

				box.BottomConstraint = NSLayoutConstraint.Create(boxView, NSLayoutAttribute.Bottom,
					NSLayoutRelation.Equal, viewAbove, attributeAbove,
					1f, -padding);

				documentView.AddConstraints(
				[
					box.BottomConstraint,
					NSLayoutConstraint.Create(boxView, NSLayoutAttribute.Left,
						NSLayoutRelation.Equal, documentView, NSLayoutAttribute.Left, 1f,
						box.Bordered ? PADDING : 0),
					NSLayoutConstraint.Create(boxView, NSLayoutAttribute.Right,
						NSLayoutRelation.Equal, documentView, NSLayoutAttribute.Right, 1f,
						box.Bordered ? -PADDING : 0)
				]);

				lastBox = box;
				viewAbove = boxView;
				attributeAbove = NSLayoutAttribute.Top;
			}

			while (viewStack.Count > 0)
			{
				documentView.AddSubview(viewStack.Pop());
			}

			// After the loop viewAbove is the first box, so its top is pinned to the document top,
			// 20 down when bordered; with no boxes nothing is added.
			if (viewAbove != documentView && lastBox != null)
			{
				documentView.AddConstraint(
					NSLayoutConstraint.Create(viewAbove, NSLayoutAttribute.Top,
						NSLayoutRelation.Equal, documentView, NSLayoutAttribute.Top, 1f,
						lastBox.Bordered ? PADDING : 0)
				);
			}

			return gridView;
		}

		public override CGSize GetMinimumSize(bool excludeWidthPadding = false, bool includeHeightOfHidden = false)
		{
			float boxHeight = 0f;
			float boxWidth = 0f;

			// For each visible box (or each box when asked), height adds the box's height plus 20
			// after a bordered last box or 8 between boxes, and 20 above a bordered first box.
			// Example: two visible bordered boxes of 100 and 50 give 50 + 20 + 20 + 100 + 8 = 198.
			for (int i = boxes.Count - 1; i >= 0; i--)
			{
				UIBox box = boxes[i];
				CGSize boxSize = box.GetMinimumSize(includeHeightOfHidden);
				float width = (float)boxSize.Width;

				// Bordered boxes are inset 20 on each side, so their width grows by 40 unless the
				// caller excludes that padding.
				if (box.Bordered && !excludeWidthPadding)
				{
					width += PADDING * 2f;
				}

				if (boxWidth < width)
				{
					boxWidth = width;
				}

				if (box.Visible || includeHeightOfHidden)
				{
					if (i == 0 && box.Bordered)
					{
						boxHeight += PADDING;
					}

					boxHeight += (float)boxSize.Height + (i == boxes.Count - 1
							? (box.Bordered ? PADDING : 0f)
							: SPACING);
				}
			}

			return new CGSize(boxWidth, boxHeight);
		}

		private class ClipView : NSClipView
		{
			public ClipView()
			{
				DrawsBackground = false;
			}

			/// <summary>
			/// When the visible area is at least as wide or as tall as the document, the origin on
			/// that axis is forced to 0, so small content stays at the origin instead of wherever
			/// the base placement would put it.
			/// </summary>
			public override CGRect ConstrainBoundsRect(CGRect proposedBounds)
			{
				CGRect constrainedBounds = base.ConstrainBoundsRect(proposedBounds);

				if (DocumentView == null)
					return constrainedBounds;

				CGRect docFrame = DocumentView.Frame;

				if (proposedBounds.Width >= docFrame.Width)
				{
					constrainedBounds.X = 0;
				}

				if (proposedBounds.Height >= docFrame.Height)
				{
					constrainedBounds.Y = 0;
				}

				return constrainedBounds;
			}
		}

		private class ScrollView : NSScrollView
		{
			public ScrollView()
			{
			}

			public ScrollView(NSCoder coder) : base(coder)
			{
			}

			public ScrollView(CGRect frameRect) : base(frameRect)
			{
			}

			protected ScrollView(NSObjectFlag t) : base(t)
			{
			}

			protected internal ScrollView(nint handle) : base(handle)
			{
			}

			/// <summary>
			/// With a label set, the scroll view describes itself by the grid's name and its
			/// identifier, which makes it recognisable in debug output.
			/// </summary>
			public override string Description => string.IsNullOrEmpty(IdentifierLabel)
				? base.Description
				: $"<{nameof(UIGrid)}: {IdentifierLabel}>";

			public string IdentifierLabel { get; set; }

			public override string ToString()
			{
				return string.IsNullOrEmpty(IdentifierLabel)
					? base.ToString()
					: $"<{nameof(UIGrid)}: {IdentifierLabel}>";
			}
		}
	}
}
