using System;
using System.Globalization;

namespace DalroVio.Graphics.Media
{
	/// <summary>
	/// An ARGB colour, one byte a channel, free of any UI library.
	/// </summary>
	public struct Color : IEquatable<Color>
	{
		public byte A { get; set; }
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		#region Named colors
		public static Color White => FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
		public static Color Green => FromArgb(0xFF, 0x00, 0x80, 0x00);
		public static Color CornflowerBlue => FromArgb(0xFF, 0x64, 0x95, 0xED);
		public static Color DarkCyan => FromArgb(0xFF, 0x00, 0x8B, 0x8B);
		public static Color Magenta => FromArgb(0xFF, 0xFF, 0x00, 0xFF);
		public static Color DarkMagenta => FromArgb(0xFF, 0x8B, 0x00, 0x8B);
		public static Color SteelBlue => FromArgb(0xFF, 0x46, 0x82, 0xB4);
		public static Color CadetBlue => FromArgb(0xFF, 0x5F, 0x9E, 0xA0);
		public static Color Crimson => FromArgb(0xFF, 0xDC, 0x14, 0x3C);
		public static Color DarkRed => FromArgb(0xFF, 0x8B, 0x00, 0x00);
		public static Color DarkSalmon => FromArgb(0xFF, 0xE9, 0x96, 0x7A);
		public static Color Goldenrod => FromArgb(0xFF, 0xDA, 0xA5, 0x20);
		public static Color Orange => FromArgb(0xFF, 0xFF, 0xA5, 0x00);
		public static Color Pink => FromArgb(0xFF, 0xFF, 0xC0, 0xCB);
		public static Color Salmon => FromArgb(0xFF, 0xFA, 0x80, 0x72);
		#endregion

		public static Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return new Color { A = a, R = r, G = g, B = b };
		}

		/// <summary>
		/// An opaque colour.
		/// </summary>
		public static Color FromRgb(byte r, byte g, byte b)
		{
			return FromArgb(0xFF, r, g, b);
		}

		/// <summary>
		/// A colour from linear (scRGB) channels from 0 to 1; the colour channels are gamma-encoded to sRGB,
		/// the alpha is scaled as it is.
		/// </summary>
		public static Color FromScRgb(float a, float r, float g, float b)
		{
			return FromArgb(ScaleToByte(a), ScaleToByte(ScRgbToSRgb(r)), ScaleToByte(ScRgbToSRgb(g)), ScaleToByte(ScRgbToSRgb(b)));
		}

		private static double ScRgbToSRgb(double value)
		{
			if (value <= 0.0031308)
				return value * 12.92;

			return 1.055 * Math.Pow(value, 1.0 / 2.4) - 0.055;
		}

		private static byte ScaleToByte(double value)
		{
			if (value <= 0)
				return 0;

			if (value >= 1)
				return 255;

			return (byte)Math.Round(value * 255);
		}

		public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;

		public override bool Equals(object obj) => obj is Color other && Equals(other);

		public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;

		public static bool operator ==(Color a, Color b) => a.Equals(b);

		public static bool operator !=(Color a, Color b) => !a.Equals(b);

		/// <summary>
		/// The colour as #AARRGGBB, the text <see cref="ColorConverter"/> reads back.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
	}
}
