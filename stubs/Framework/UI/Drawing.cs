// Stand-in for Sollano.Framework.UI's drawing value types (Colour, ColourRect, Rect, Vector3),
// its layout enums and GuiHelper: plain geometry and colour arithmetic.
using System.Drawing;

namespace Sollano.Framework.UI
{
	public enum HorizontalAlignment
	{
		Left,
		Centre,
		Center = Centre,
		Centered = Centre,
		Right
	}

	public enum HorizontalTextFormat
	{
		Left,
		LeftAligned = Left,
		Right,
		RightAligned = Right,
		Centre,
		CENTRE = Centre,
		Center = Centre,
		Centered = Centre,
		Centred = Centre,
		/// <summary>Laid out like Left.</summary>
		FitE,
		WordWrapLeftAligned,
		WordWrapRightAligned,
		/// <summary>Wrapped like WordWrapLeftAligned.</summary>
		WordWrapJustified
	}

	public enum VerticalTextFormat
	{
		Top
	}

	/// <summary>
	/// Relative: fractions of the parent's pixel size. The others: pixels.
	/// </summary>
	public enum MetricsMode
	{
		Relative,
		Absolute,
		Pixels,
		MM_PIXEL,
		Image
	}

	public struct Colour
	{
		public float Red, Green, Blue;
		float alpha;

		public Colour(int argb) : this(unchecked((uint)argb))
		{
		}

		public Colour(uint argb)
		{
			alpha = ((argb >> 24) & 0xFF) / 255f;
			Red = ((argb >> 16) & 0xFF) / 255f;
			Green = ((argb >> 8) & 0xFF) / 255f;
			Blue = (argb & 0xFF) / 255f;
		}

		public Colour(float red, float green, float blue) : this(red, green, blue, 1f)
		{
		}

		public Colour(float red, float green, float blue, float alpha)
		{
			Red = red;
			Green = green;
			Blue = blue;
			this.alpha = alpha;
		}

		public float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		public static Colour BlackColour { get { return new Colour(0f, 0f, 0f); } }
		public static Colour RedColour { get { return new Colour(1f, 0f, 0f); } }
		public static Colour WhiteColour { get { return new Colour(1f, 1f, 1f); } }

		public uint ToArgb()
		{
			return (Byte(alpha) << 24) | (Byte(Red) << 16) | (Byte(Green) << 8) | Byte(Blue);
		}

		static uint Byte(float f)
		{
			return (uint)(f * 255f + 0.5f) & 0xFF;
		}

		public override string ToString()
		{
			return ToArgb().ToString("X8");
		}
	}

	/// <summary>
	/// One colour per corner. The default value is transparent black.
	/// </summary>
	public struct ColourRect
	{
		public Colour TopLeft, TopRight, BottomLeft, BottomRight;

		public ColourRect(Colour colour)
		{
			TopLeft = TopRight = BottomLeft = BottomRight = colour;
		}

		public static ColourRect Black { get { return new ColourRect(Colour.BlackColour); } }
		public static ColourRect Green { get { return new ColourRect(new Colour(0f, 1f, 0f)); } }
		public static ColourRect Red { get { return new ColourRect(Colour.RedColour); } }
		public static ColourRect White { get { return new ColourRect(Colour.WhiteColour); } }

		public void SetAlpha(float alpha)
		{
			TopLeft.Alpha = TopRight.Alpha = BottomLeft.Alpha = BottomRight.Alpha = alpha;
		}

		public static bool operator ==(ColourRect a, ColourRect b)
		{
			return a.TopLeft.ToArgb() == b.TopLeft.ToArgb() && a.TopRight.ToArgb() == b.TopRight.ToArgb()
				&& a.BottomLeft.ToArgb() == b.BottomLeft.ToArgb() && a.BottomRight.ToArgb() == b.BottomRight.ToArgb();
		}

		public static bool operator !=(ColourRect a, ColourRect b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is ColourRect && this == (ColourRect)o;
		}

		public override int GetHashCode()
		{
			return (int)(TopLeft.ToArgb() ^ BottomRight.ToArgb());
		}

		public override string ToString()
		{
			return this == new ColourRect(TopLeft) ? TopLeft.ToString() : string.Join(",", TopLeft, TopRight, BottomLeft, BottomRight);
		}
	}

	public struct Rect
	{
		public Rect(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		public float Width
		{
			get { return Right - Left; }
			set { Right = Left + value; }
		}

		public float Height
		{
			get { return Bottom - Top; }
			set { Bottom = Top + value; }
		}

		/// <summary>
		/// Moving the position keeps the size.
		/// </summary>
		public PointF Position
		{
			get { return new PointF(Left, Top); }
			set { Offset(value.X - Left, value.Y - Top); }
		}

		public SizeF Size
		{
			get { return new SizeF(Width, Height); }
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}

		public void Offset(PointF by)
		{
			Offset(by.X, by.Y);
		}

		public void Offset(float dx, float dy)
		{
			Left += dx;
			Right += dx;
			Top += dy;
			Bottom += dy;
		}

		public void Inflate(float dx, float dy)
		{
			Left -= dx;
			Right += dx;
			Top -= dy;
			Bottom += dy;
		}

		/// <summary>
		/// Left and top edges are inside, right and bottom edges outside.
		/// </summary>
		public bool IsPointInRect(PointF p)
		{
			return p.X >= Left && p.X < Right && p.Y >= Top && p.Y < Bottom;
		}

		/// <summary>
		/// The overlap of the two rects, or an empty rect at the origin when they do not overlap.
		/// </summary>
		public Rect GetIntersection(Rect other)
		{
			if (Right > other.Left && Left < other.Right && Bottom > other.Top && Top < other.Bottom)
			{
				return new Rect(System.Math.Max(Left, other.Left), System.Math.Max(Top, other.Top),
					System.Math.Min(Right, other.Right), System.Math.Min(Bottom, other.Bottom));
			}
			return new Rect();
		}

		public static explicit operator RectangleF(Rect r)
		{
			return RectangleF.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
		}

		public static explicit operator Rect(RectangleF r)
		{
			return new Rect(r.Left, r.Top, r.Right, r.Bottom);
		}

		public override string ToString()
		{
			return string.Format("({0},{1},{2},{3})", Left, Top, Right, Bottom);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class GuiHelper
	{
		/// <summary>
		/// Rounds to the nearest whole pixel, halves away from zero.
		/// </summary>
		public static float PixelAligned(float x)
		{
			return (int)(x + (x > 0f ? 0.5f : -0.5f));
		}
	}
}
