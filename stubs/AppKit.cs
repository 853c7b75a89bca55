// Stand-in for macOS's AppKit framework(host): plain objects that store values and read them back.
// Images hold real pixels(decoded, drawn and encoded with SixLabors.ImageSharp); nothing is shown on a screen.
// Only the members that the project's files call.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Processing.Processors.Transforms;

namespace AppKit
{
	public enum NSBitmapImageFileType : ulong
	{
		Tiff = 0,
		Bmp = 1,
		Gif = 2,
		Jpeg = 3,
		Png = 4,
	}

	public enum NSImageInterpolation : ulong
	{
		Default = 0,
		None = 1,
		Low = 2,
		Medium = 4,
		High = 3,
	}

	public enum NSCompositingOperation : ulong
	{
		SourceOver = 2,
	}

	public partial class NSImage : NSObject
	{
		internal Image<Rgba32> Pixels;

		NSImage(Image<Rgba32> pixels, CGSize size)
		{
			Pixels = pixels;
			Size = size;
		}

		public NSImage(NSData data) : this(Image.Load<Rgba32>(data.ToArray()))
		{
		}

		internal NSImage(Image<Rgba32> pixels) : this(pixels, new CGSize(pixels.Width, pixels.Height))
		{
		}

		/// <summary>
		/// A size under one pixel still gets a 1×1 blank bitmap while Size keeps the value given;
		/// AppKit adds no representation for a new image of a given size.
		/// </summary>
		public NSImage(CGSize size) : this(new Image<Rgba32>(Math.Max(1, (int)size.Width), Math.Max(1, (int)size.Height)), size)
		{
		}

		public CGSize Size { get; set; }

		public NSData AsTiff() => NSBitmapImageRep.Encode(Pixels, new TiffEncoder());

		public NSObject Copy() => new NSImage(Pixels.Clone(), Size);

		public void LockFocus() => NSGraphicsContext.CurrentContext = new NSGraphicsContext(this);

		/// <summary>
		/// Clears the focus outright, where AppKit goes back to the context that was current before
		/// LockFocus, so nested focus is not kept in this stub.
		/// </summary>
		public void UnlockFocus() => NSGraphicsContext.CurrentContext = null;

		/// <summary>Draws this image, scaled, into the image that has the focus(origin at the bottom left).</summary>
		public void Draw(CGRect dstRect, CGRect srcRect, NSCompositingOperation op, NFloat delta)
		{
			var context = NSGraphicsContext.CurrentContext ?? throw new InvalidOperationException("No image has the focus.");
			var target = context.Image.Pixels;
			using var source = Pixels.Clone(x => {
				if (!srcRect.IsEmpty)
					x.Crop(new Rectangle((int)srcRect.X, Pixels.Height - (int)(srcRect.Y + srcRect.Height), (int)srcRect.Width, (int)srcRect.Height));
				x.Resize((int)Math.Round((double)dstRect.Width), (int)Math.Round((double)dstRect.Height), context.Sampler);
			});
			var location = new Point((int)dstRect.X, target.Height - (int)dstRect.Y - source.Height);
			// The compositing operation is not used: every draw blends as source-over with delta
			// as its opacity, while AppKit applies the operation given.
			target.Mutate(x => x.DrawImage(source, location, (float)delta));
		}

		public override void Dispose() => Pixels.Dispose();
	}

	public class NSGraphicsContext : NSObject
	{
		[ThreadStatic]
		static NSGraphicsContext current;

		internal NSGraphicsContext(NSImage image) => Image = image;

		internal NSImage Image { get; }

		public static NSGraphicsContext CurrentContext {
			get => current;
			set => current = value;
		}

		public NSImageInterpolation ImageInterpolation { get; set; }

		internal IResampler Sampler => ImageInterpolation switch {
			NSImageInterpolation.None => KnownResamplers.NearestNeighbor,
			NSImageInterpolation.Low => KnownResamplers.Triangle,
			NSImageInterpolation.Medium => KnownResamplers.Bicubic,
			_ => KnownResamplers.Lanczos3,
		};
	}

	public partial class NSImageRep : NSObject
	{
	}

	public partial class NSBitmapImageRep : NSImageRep
	{
		readonly Image<Rgba32> pixels;

		public NSBitmapImageRep(NSData data) => pixels = Image.Load<Rgba32>(data.ToArray());

		public static NSImageRep ImageRepFromData(NSData data) => new NSBitmapImageRep(data);

		public NSData RepresentationUsingTypeProperties(NSBitmapImageFileType storageType, NSDictionary properties)
		{
			IImageEncoder encoder = storageType switch {
				NSBitmapImageFileType.Bmp => new BmpEncoder(),
				NSBitmapImageFileType.Gif => new GifEncoder(),
				NSBitmapImageFileType.Jpeg => new JpegEncoder { Quality = Quality(properties) },
				NSBitmapImageFileType.Png => new PngEncoder(),
				_ => new TiffEncoder(),
			};
			return Encode(pixels, encoder);
		}

		/// <summary>
		/// NSImageCompressionFactor is the only property read, and only for JPEG, where it is
		/// scaled to a quality of 1 to 100 (0.85 gives 85). AppKit also reads other keys, such as
		/// NSImageInterlaced.
		/// </summary>
		static int? Quality(NSDictionary properties)
			=> properties?.ObjectForKey(new NSString("NSImageCompressionFactor")) is NSNumber factor ? Math.Clamp((int)(factor.DoubleValue * 100), 1, 100) : null;

		internal static NSData Encode(Image<Rgba32> image, IImageEncoder encoder)
		{
			using var stream = new MemoryStream();
			image.Save(stream, encoder);
			return NSData.FromArray(stream.ToArray());
		}

		public override void Dispose() => pixels.Dispose();
	}

	// Views and controls: plain objects that keep what they are given. Nothing is drawn or laid out: a constraint
	// keeps its constant and a view keeps its frame.

	public enum NSLayoutAttribute : long
	{
		NoAttribute = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Width = 7,
		Height = 8,
	}

	public enum NSLayoutRelation : long
	{
		Equal = 0,
		GreaterThanOrEqual = 1,
	}

	public enum NSBorderType : ulong
	{
		NoBorder = 0,
		BezelBorder = 2,
	}

	public enum NSTitlePosition : ulong
	{
		NoTitle = 0,
		AtTop = 2,
	}

	public enum NSTextAlignment : ulong
	{
		Left = 0,
		Right = 2,
	}

	public enum NSLineBreakMode : ulong
	{
		ByWordWrapping = 0,
		TruncatingTail = 4,
	}

	public enum NSBezelStyle : ulong
	{
		Rounded = 1,
		ShadowlessSquare = 6,
		HelpButton = 9,
	}

	public enum NSButtonType : ulong
	{
		Switch = 3,
		MomentaryPushIn = 7,
	}

	public enum NSImageScale : ulong
	{
		ProportionallyDown = 0,
		ProportionallyUpOrDown = 3,
	}

	public enum NSCellImagePosition : ulong
	{
		ImageOnly = 1,
	}

	public enum NSImageAlignment : ulong
	{
		Center = 0,
	}

	public enum NSImageFrameStyle : ulong
	{
		None = 0,
	}

	[Flags]
	public enum NSDatePickerElementFlags : ulong
	{
		HourMinute = 0x000c,
		YearMonthDateDay = 0x00e0,
	}

	[Flags]
	public enum NSViewResizingMask : ulong
	{
		WidthSizable = 2,
		HeightSizable = 16,
	}

	public enum NSTabViewType : ulong
	{
		TopTabsBezelBorder = 0,
		NoTabsNoBorder = 6,
	}

	[Flags]
	public enum NSEventModifierMask : ulong
	{
		AlphaShiftKeyMask = 1 << 16,
		ShiftKeyMask = 1 << 17,
		ControlKeyMask = 1 << 18,
		AlternateKeyMask = 1 << 19,
		CommandKeyMask = 1 << 20,
	}

	public class NSEvent : NSObject
	{
		/// <summary>The modifier keys held down now: none unless set.</summary>
		public static NSEventModifierMask CurrentModifierFlags { get; set; }

		public ushort KeyCode { get; set; }

		public NSEventModifierMask ModifierFlags { get; set; }

		public string Characters { get; set; }

		public string CharactersIgnoringModifiers { get; set; }

		/// <summary>The characters with the modifiers given applied: the ones kept for the event.</summary>
		public string GetCharacters(NSEventModifierMask modifiers) => Characters;
	}

	public class NSResponder : NSObject
	{
		public virtual void MouseDown(NSEvent theEvent)
		{
		}
	}

	public class NSLayoutConstraint : NSObject
	{
		public static NSLayoutConstraint Create(NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, NFloat multiplier, NFloat constant)
			=> new NSLayoutConstraint { FirstItem = view1, FirstAttribute = attribute1, Relation = relation, SecondItem = view2, SecondAttribute = attribute2, Multiplier = multiplier, Constant = constant };

		public static NSLayoutConstraint Create(NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NFloat multiplier, NFloat constant)
			=> Create(view1, attribute1, relation, null, NSLayoutAttribute.NoAttribute, multiplier, constant);

		public NSObject FirstItem { get; private set; }

		public NSLayoutAttribute FirstAttribute { get; private set; }

		public NSLayoutRelation Relation { get; private set; }

		public NSObject SecondItem { get; private set; }

		public NSLayoutAttribute SecondAttribute { get; private set; }

		public NFloat Multiplier { get; private set; }

		public NFloat Constant { get; set; }

		public float Priority { get; set; } = 1000;

		/// <summary>A constraint is active once a view holds it, until it is turned off.</summary>
		public bool Active { get; set; }
	}

	public class NSView : NSResponder
	{
		readonly List<NSLayoutConstraint> constraints = new();
		List<NSView> subviews = new();

		public NSView()
		{
		}

		public NSView(CGRect frameRect) => Frame = frameRect;

		public NSView(NSCoder coder)
		{
		}

		protected NSView(NSObjectFlag t)
		{
		}

		protected internal NSView(ObjCRuntime.NativeHandle handle)
		{
		}

		public CGRect Frame { get; set; }

		public bool Hidden { get; set; }

		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;

		public NSViewResizingMask AutoresizingMask { get; set; }

		public string ToolTip { get; set; }

		/// <summary>Without text or image measurement, the smallest size that fits a view is its frame.</summary>
		public CGSize FittingSize => Frame.Size;

		public NSView[] Subviews {
			get => subviews.ToArray();
			set => subviews = value.ToList();
		}

		public NSLayoutConstraint[] Constraints => constraints.ToArray();

		/// <summary>
		/// The view is not taken from a previous parent and not checked for duplicates, so adding
		/// it twice lists it twice; AppKit moves it and keeps one entry.
		/// </summary>
		public void AddSubview(NSView aView) => subviews.Add(aView);

		public void AddConstraint(NSLayoutConstraint constraint) => AddConstraints([constraint]);

		public void AddConstraints(NSLayoutConstraint[] constraints)
		{
			foreach (var constraint in constraints)
				constraint.Active = true;
			this.constraints.AddRange(constraints);
		}

		/// <summary>
		/// Removed constraints keep Active set to true, whereas AppKit deactivates a constraint
		/// once it is removed from its view.
		/// </summary>
		public void RemoveConstraints(NSLayoutConstraint[] constraints)
		{
			foreach (var constraint in constraints)
				this.constraints.Remove(constraint);
		}

		public void SetFrameSize(CGSize newSize) => Frame = new CGRect(Frame.X, Frame.Y, newSize.Width, newSize.Height);

		public void SetFrameOrigin(CGPoint newOrigin) => Frame = new CGRect(newOrigin.X, newOrigin.Y, Frame.Width, Frame.Height);

		public virtual void Layout()
		{
		}

		public virtual void ResetCursorRects()
		{
		}
	}

	public class NSControl : NSView
	{
		public NSControl()
		{
		}

		public NSControl(CGRect frameRect) : base(frameRect)
		{
		}

		/// <summary>
		/// Nothing in this stub raises Activated; in AppKit it fires when the control sends its
		/// action.
		/// </summary>
		public event EventHandler Activated;

		public bool Enabled { get; set; } = true;

		public string StringValue { get; set; } = string.Empty;

		public NSTextAlignment Alignment { get; set; }

		public NSLineBreakMode LineBreakMode { get; set; }

		public NSFormatter Formatter { get; set; }

		/// <summary>The frame already fits: the stand-in measures no text.</summary>
		public void SizeToFit() => SetFrameSize(FittingSize);
	}

	public class NSTextField : NSControl
	{
		public NSTextField()
		{
		}

		public NSTextField(CGRect frameRect) : base(frameRect)
		{
		}

		public bool Editable { get; set; }

		public bool Selectable { get; set; }

		public bool DrawsBackground { get; set; }

		public bool Bordered { get; set; }

		public bool Bezeled { get; set; }

		public string PlaceholderString { get; set; }

		public bool UsesSingleLineMode { get; set; }

		public bool HorizontalContentSizeConstraintActive { get; set; }

		public bool VerticalContentSizeConstraintActive { get; set; }
	}

	public class NSSearchField : NSTextField
	{
	}

	public class NSComboBox : NSTextField
	{
	}

	public class NSButton : NSControl
	{
		public string Title { get; set; }

		public bool Bordered { get; set; }

		public NSBezelStyle BezelStyle { get; set; }

		public NSButtonType ButtonType { get; private set; }

		public NSImage Image { get; set; }

		public NSImageScale ImageScaling { get; set; }

		public NSCellImagePosition ImagePosition { get; set; }

		public void SetButtonType(NSButtonType aType) => ButtonType = aType;
	}

	public class NSPopUpButton : NSButton
	{
	}

	public class NSStepper : NSControl
	{
		public double MinValue { get; set; }

		/// <summary>
		/// Both bounds start at 0 here, whereas AppKit's stepper starts with a maximum value of 59.
		/// </summary>
		public double MaxValue { get; set; }
	}

	public class NSDatePicker : NSControl
	{
		public NSDatePickerElementFlags DatePickerElements { get; set; }
	}

	public class NSImageView : NSControl
	{
		public NSImage Image { get; set; }

		public NSImageAlignment ImageAlignment { get; set; }

		public NSImageFrameStyle ImageFrameStyle { get; set; }

		public NSImageScale ImageScaling { get; set; }
	}

	public class NSBox : NSView
	{
		public string Title { get; set; }

		public NSTitlePosition TitlePosition { get; set; } = NSTitlePosition.AtTop;

		public CGSize ContentViewMargins { get; set; }

		public NFloat BorderWidth { get; set; }
	}

	public class NSClipView : NSView
	{
		public bool DrawsBackground { get; set; }

		public NSView DocumentView { get; set; }

		/// <summary>
		/// Returns the proposed bounds as they are; AppKit keeps them within the document view.
		/// </summary>
		public virtual CGRect ConstrainBoundsRect(CGRect proposedBounds) => proposedBounds;
	}

	public class NSScrollView : NSView
	{
		public NSScrollView()
		{
		}

		public NSScrollView(CGRect frameRect) : base(frameRect)
		{
		}

		public NSScrollView(NSCoder coder) : base(coder)
		{
		}

		protected NSScrollView(NSObjectFlag t) : base(t)
		{
		}

		protected internal NSScrollView(ObjCRuntime.NativeHandle handle) : base(handle)
		{
		}

		public NSBorderType BorderType { get; set; }

		public bool HasVerticalScroller { get; set; }

		public bool HasHorizontalScroller { get; set; }

		public bool HasHorizontalRuler { get; set; }

		public bool DrawsBackground { get; set; }

		public bool AutohidesScrollers { get; set; }

		public NSClipView ContentView { get; set; } = new NSClipView();

		public NSView DocumentView {
			get => ContentView.DocumentView;
			set => ContentView.DocumentView = value;
		}
	}

	public class NSTextContainer : NSObject
	{
		public bool WidthTracksTextView { get; set; } = true;

		public CGSize ContainerSize { get; set; }
	}

	public class NSTextView : NSView
	{
		public CGSize MaxSize { get; set; }

		public bool HorizontallyResizable { get; set; }

		public NSTextContainer TextContainer { get; } = new NSTextContainer();

		public static NSScrollView CreateScrollableTextView() => new NSScrollView { HasVerticalScroller = true, DocumentView = new NSTextView() };
	}

	public class NSSplitView : NSView
	{
		public bool IsVertical { get; set; }

		public virtual NFloat DividerThickness => 1;

		/// <summary>Moves the divider after the subview at the index: that subview ends at the position.</summary>
		public void SetPositionOfDivider(NFloat position, nint dividerIndex)
		{
			var view = Subviews[dividerIndex];
			// Only the subview before the divider is resized and the next one keeps its frame,
			// while AppKit moves and resizes that one too.
			view.SetFrameSize(IsVertical ? new CGSize(position - view.Frame.X, view.Frame.Height) : new CGSize(view.Frame.Width, position - view.Frame.Y));
		}
	}

	public class NSTabViewItem : NSObject
	{
		public string Label { get; set; }

		public NSView View { get; set; } = new NSView();
	}

	public class NSTabView : NSView
	{
		readonly List<NSTabViewItem> items = new();

		public NSTabView()
		{
		}

		public NSTabView(CGRect frameRect) : base(frameRect)
		{
		}

		public NSTabView(NSCoder coder) : base(coder)
		{
		}

		protected NSTabView(NSObjectFlag t) : base(t)
		{
		}

		protected internal NSTabView(ObjCRuntime.NativeHandle handle) : base(handle)
		{
		}

		public NSTabViewType TabViewType { get; set; }

		public NSTabViewItem Selected { get; private set; }

		/// <summary>Adds a tab; the first tab added is the selected one.</summary>
		public void Add(NSTabViewItem tabViewItem)
		{
			items.Add(tabViewItem);
			Selected ??= tabViewItem;
		}

		public void Select(NSTabViewItem tabViewItem) => Selected = tabViewItem;
	}

	/// <summary>Arranges its content(sorted by its sort descriptors) and keeps a selection of its objects.</summary>
	public class NSArrayController : NSObject
	{
		List<NSObject> selectedObjects = new();

		/// <summary>
		/// Starts false here, whereas AppKit's array controller avoids an empty selection by
		/// default.
		/// </summary>
		public bool AvoidsEmptySelection { get; set; }

		public NSObject Content { get; set; }

		public NSSortDescriptor[] SortDescriptors { get; set; } = [];

		public NSObject[] ArrangedObjects() => (Content as IEnumerable<NSObject> ?? [])
			.OrderBy(x => x, Comparer<NSObject>.Create((x, y) => SortDescriptors.Select(d => d.Compare(x, y)).FirstOrDefault(c => c != 0)))
			.ToArray();

		[Export("arrangedObjects")]
		NSObject[] Arranged => ArrangedObjects();

		/// <summary>The indexes, among the arranged objects, of the selected objects that are still there.</summary>
		[Export("selectionIndexes")]
		internal int[] SelectionIndexes {
			get {
				var arranged = ArrangedObjects();
				var indexes = selectedObjects.Select(x => Array.IndexOf(arranged, x)).Where(i => i >= 0).Order().ToArray();
				if (indexes.Length == 0 && AvoidsEmptySelection && arranged.Length > 0)
					indexes = SelectionIndexes = [0];
				return indexes;
			}
			set {
				var arranged = ArrangedObjects();
				selectedObjects = value.Where(i => i >= 0 && i < arranged.Length).Select(i => arranged[i]).ToList();
			}
		}
	}

	public class NSTableHeaderView : NSView
	{
	}

	public class NSTableHeaderCell : NSObject
	{
		public string Identifier { get; set; }
	}

	public class NSTableColumn : NSObject
	{
		public NSTableColumn(string identifier) => Identifier = identifier;

		public string Identifier { get; }

		public NFloat Width { get; set; }

		public string Title { get; set; }

		public bool Editable { get; set; } = true;

		public NSTableHeaderCell HeaderCell { get; } = new NSTableHeaderCell();

		public NSSortDescriptor SortDescriptorPrototype { get; set; }
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSTableCellView : NSView
	{
		public NSTableCellView(CGRect frameRect) : base(frameRect)
		{
		}

		public NSTextField TextField { get; set; }

		public NSImageView ImageView { get; set; }
	}

	/// <summary>A table whose rows come from its "content" binding and whose selection is its "selectionIndexes" binding.</summary>
	public class NSTableView : NSControl
	{
		readonly List<NSTableColumn> columns = new();

		public NSTableView()
		{
		}

		public NSTableView(CGRect frameRect) : base(frameRect)
		{
		}

		public NSTableHeaderView HeaderView { get; set; }

		public bool AllowsMultipleSelection { get; set; }

		public bool UsesAlternatingRowBackgroundColors { get; set; }

		public NSTableViewDelegate Delegate { get; set; }

		public NSTableColumn[] TableColumns() => columns.ToArray();

		public nint RowCount => GetBindingValue("content") is NSObject[] rows ? rows.Length : 0;

		public nint SelectedRow => GetBindingValue("selectionIndexes") is int[] { Length: > 0 } rows ? rows[0] : -1;

		public void AddColumn(NSTableColumn tableColumn) => columns.Add(tableColumn);

		/// <summary>
		/// Extending with a row that is already selected lists it twice in the array passed on,
		/// while AppKit's index set holds each row once.
		/// </summary>
		public void SelectRow(nint row, bool byExtendingSelection)
			=> SetBindingValue("selectionIndexes", byExtendingSelection && GetBindingValue("selectionIndexes") is int[] rows ? [.. rows, (int)row] : new[] { (int)row });
	}
}
