/*
 * Wraps an NSButton as a grid cell, built from either a title or an image, in Rect or rounded
 * style. Each constructor ends up calling Initialize, which creates the button and sets the
 * paddings. The title constructor without a size then shrinks the button to its text and makes
 * that the cell width. The image constructors set a small constant frame instead. Activated passes
 * subscriptions straight through to the native button.
 */
using System;
using AppKit;
using CoreGraphics;

namespace Daldevel.UIGrid
{
	public class UIButtonCell : UIControlCell
	{
		const float SQUARE_BUTTON_SIZE = 20;

		public UIButtonCell(string text, bool rectangle) : this(text, rectangle ? UIButtonStyle.Rect : UIButtonStyle.RoundRect)
		{
		}

		public UIButtonCell(string text, UIButtonStyle style)
		{
			Initialize(text, style);

			// SizeToFit has to run after Initialize so that the frame reflects the title. The
			// resulting frame width then becomes the cell width.
			NativeButton.SizeToFit();

			Flexible = false;
			Width = (float)NativeButton.Frame.Width;
		}

		public UIButtonCell(string text, float size, bool rectangle) : this(text, size, rectangle ? UIButtonStyle.Rect : UIButtonStyle.RoundRect)
		{
		}

		public UIButtonCell(string text, float size, UIButtonStyle style) : base(size)
		{
			Initialize(text, style);
		}

		public UIButtonCell(NSImage image, bool rectangle) : this(image, rectangle ? UIButtonStyle.Rect : UIButtonStyle.RoundRect)
		{
		}

		public UIButtonCell(NSImage image, UIButtonStyle style) : base(SQUARE_BUTTON_SIZE)
		{
			Initialize(string.Empty, style);

			NativeButton.Image = image;
			NativeButton.ImageScaling = NSImageScale.ProportionallyDown;
			NativeButton.ImagePosition = NSCellImagePosition.ImageOnly;

			// Rect style gets a 20×20 frame and keeps the base width of 20. Rounded style gets a
			// 30×20 frame, and Width is raised to 30 to match.
			if (style == UIButtonStyle.Rect)
			{
				NativeButton.Frame = new CGRect(NativeButton.Frame.X, NativeButton.Frame.Y, SQUARE_BUTTON_SIZE, SQUARE_BUTTON_SIZE);
			}
			else
			{
				float width = 30;
				NativeButton.Frame = new CGRect(NativeButton.Frame.X, NativeButton.Frame.Y, width, SQUARE_BUTTON_SIZE);
				Width = width;
			}
		}

		public event EventHandler Activated
		{
			add => NativeButton.Activated += value;
			remove => NativeButton.Activated -= value;
		}

		public override float Height
		{
			get
			{
				// Rect style maps to ShadowlessSquare in Initialize, so it reports 20. Every other
				// style reports 21.
				if (NativeButton.BezelStyle != NSBezelStyle.ShadowlessSquare)
					return 21;

				return SQUARE_BUTTON_SIZE;
			}
		}

		public NSButton NativeButton { get; private set; }

		public override NSControl NativeControl => NativeButton;

		public override NSView NativeView => NativeButton;

		void Initialize(string text, UIButtonStyle style)
		{
			NativeButton = new NSButton
			{
				Title = text,
				BezelStyle = style == UIButtonStyle.Rect ? NSBezelStyle.ShadowlessSquare : NSBezelStyle.Rounded,
				Bordered = true,
				TranslatesAutoresizingMaskIntoConstraints = false
			};
			NativeButton.SetButtonType(NSButtonType.MomentaryPushIn);

			TopPadding = 6;
			RightPadding = 8;
		}
	}
}
