using System;
using System.Globalization;

namespace DalroVio.Graphics
{
	/// <summary>
	/// An axis-aligned rectangle of a plane (for example the bounds of a plot), free of any UI library.
	/// </summary>
	public struct Rect : IEquatable<Rect>
	{
		private readonly double m_X;
		private readonly double m_Y;
		private readonly double m_Width;
		private readonly double m_Height;

		/// <summary>
		/// The empty rectangle: it has no position and no size, and contains nothing.
		/// </summary>
		public static Rect Empty { get; } = new Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity, true);

		public Rect(double x, double y, double width, double height)
		{
			if (width < 0 || height < 0)
				throw new ArgumentException("Width and height cannot be negative");

			m_X = x;
			m_Y = y;
			m_Width = width;
			m_Height = height;
		}

		private Rect(double x, double y, double width, double height, bool empty)
		{
			m_X = x;
			m_Y = y;
			m_Width = width;
			m_Height = height;
		}

		public double X => m_X;
		public double Y => m_Y;
		public double Width => m_Width;
		public double Height => m_Height;

		public double Left => m_X;
		public double Top => m_Y;
		public double Right => IsEmpty ? double.NegativeInfinity : m_X + m_Width;
		public double Bottom => IsEmpty ? double.NegativeInfinity : m_Y + m_Height;

		/// <summary>
		/// Only <see cref="Empty"/> has a negative width; the public constructor refuses one.
		/// </summary>
		public bool IsEmpty => m_Width < 0;

		public bool Equals(Rect other)
		{
			if (IsEmpty || other.IsEmpty)
				return IsEmpty && other.IsEmpty;

			return m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
		}

		public override bool Equals(object obj) => obj is Rect other && Equals(other);

		public override int GetHashCode() => IsEmpty ? 0 : HashCode.Combine(m_X, m_Y, m_Width, m_Height);

		public static bool operator ==(Rect a, Rect b) => a.Equals(b);

		public static bool operator !=(Rect a, Rect b) => !a.Equals(b);

		public override string ToString() => IsEmpty ? "Empty" : string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", m_X, m_Y, m_Width, m_Height);
	}
}
