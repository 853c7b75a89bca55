/*
 * Declares how a container reports its minimum size and attaches its view under a parent view.
 */
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public abstract class BaseUIContainer
	{
		public abstract CGSize GetMinimumSize(bool excludeWidthPadding = false, bool includeHeightOfHidden = false);

		public abstract NSView EmbedUnder(NSView parentView, NSView topView = null, NSView bottomView = null);
	}
}
