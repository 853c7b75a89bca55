/*
 * Puts a caller-supplied view into a grid cell with a given height and an optional width, without
 * changing the view itself.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public class UICustomViewCell : UICell
	{
		readonly float height;
		readonly NSView view;

		public UICustomViewCell(float width, float height, NSView view) : base(width)
		{
			this.height = height;
			this.view = view;
		}

		public UICustomViewCell(float height, NSView view)
		{
			this.height = height;
			this.view = view;
		}

		public override float Height => height;

		public override NSView NativeView => view;
	}
}
