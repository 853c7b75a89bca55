/*
 * Base for cells backed by an NSControl, exposing that control's Enabled state directly.
 */
using AppKit;

namespace Daldevel.UIGrid
{
	public abstract class UIControlCell : UICell
	{
		public UIControlCell()
		{
		}

		public UIControlCell(float width)
			: base(width)
		{
		}

		public abstract NSControl NativeControl { get; }

		public bool Enabled
		{
			get => NativeControl.Enabled;
			set => NativeControl.Enabled = value;
		}
	}
}
