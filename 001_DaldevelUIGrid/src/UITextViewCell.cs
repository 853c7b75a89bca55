/*
 * Wraps a scrollable NSTextView with a bezel border and auto-hiding scrollers, at a height chosen
 * by the caller; without a width the cell is flexible.
 */
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public class UITextViewCell : UICell
	{
		private float height;

		public UITextViewCell(float height, bool disableWordWrap = true)
		{
			Initialize(height, disableWordWrap);
		}

		public UITextViewCell(float height, float width, bool disableWordWrap = true)
			: base(width)
		{
			Initialize(height, disableWordWrap);
		}

		public override float Height => height;
		public NSScrollView NativeScrollView { get; private set; }
		public NSTextView NativeTextView { get; private set; }
		public override NSView NativeView => NativeScrollView;

		private void Initialize(float height, bool disableWordWrap)
		{
			this.height = height;

			NSScrollView scrollView = NSTextView.CreateScrollableTextView();

			scrollView.BorderType = NSBorderType.BezelBorder;
			scrollView.HasHorizontalScroller = true;
			scrollView.AutohidesScrollers = true;
			scrollView.TranslatesAutoresizingMaskIntoConstraints = false;

			NSTextView textView = scrollView.DocumentView as NSTextView;

			// Letting the text view grow horizontally and giving its container unbounded width
			// stops line wrapping, so long lines scroll sideways instead; this is the default
			// behaviour.
			if (disableWordWrap)
			{
				textView.MaxSize = new CGSize(float.MaxValue, float.MaxValue);
				textView.HorizontallyResizable = true;
				textView.TextContainer.WidthTracksTextView = false;
				textView.TextContainer.ContainerSize = new CGSize(float.MaxValue, float.MaxValue);
			}

			NativeScrollView = scrollView;
			NativeTextView = textView;

			TopPadding = 5f;
			RightPadding = 8f;
		}
	}
}
