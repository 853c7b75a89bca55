// Stand-in for macOS's CoreGraphics geometry types(host): plain values, in points.
using System.Runtime.InteropServices;

namespace CoreGraphics
{
	public struct CGSize
	{
		public CGSize(NFloat width, NFloat height)
		{
			Width = width;
			Height = height;
		}

		public CGSize(double width, double height) : this((NFloat)width, (NFloat)height)
		{
		}

		public NFloat Width { get; set; }

		public NFloat Height { get; set; }

		public static readonly CGSize Empty = default;
	}

	public struct CGRect
	{
		public CGRect(NFloat x, NFloat y, NFloat width, NFloat height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public CGRect(double x, double y, double width, double height) : this((NFloat)x, (NFloat)y, (NFloat)width, (NFloat)height)
		{
		}

		public NFloat X { get; set; }

		public NFloat Y { get; set; }

		public NFloat Width { get; set; }

		public NFloat Height { get; set; }

		public CGSize Size => new CGSize(Width, Height);

		public bool IsEmpty => Width <= 0 || Height <= 0;

		public static readonly CGRect Empty = default;
	}

	public struct CGPoint
	{
		public CGPoint(NFloat x, NFloat y)
		{
			X = x;
			Y = y;
		}

		public CGPoint(double x, double y) : this((NFloat)x, (NFloat)y)
		{
		}

		public NFloat X { get; set; }

		public NFloat Y { get; set; }
	}
}
