/*
 * Provides an empty NSView as a spacer cell 22 high. The width is optional, and the top padding is
 * zero.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UISpaceCell : UICell
	{
		NSView nativeView;

		public UISpaceCell()
		{
			Initialize();
		}

		public UISpaceCell(float width) : base(width)
		{
			Initialize();
		}

		public override float Height => 22;

		public override NSView NativeView => nativeView;

		void Initialize()
		{
			nativeView = new NSView
			{
				TranslatesAutoresizingMaskIntoConstraints = false,
			};

			TopPadding = 0;
			RightPadding = 8;
		}
	}
}
