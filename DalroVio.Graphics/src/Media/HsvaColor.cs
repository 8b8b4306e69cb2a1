using System;
using System.Collections.Generic;
using WpfColor = System.Windows.Media.Color;
using DalroVio.Extensions;

namespace DalroVio.Graphics.Media
{
	/// <summary>
	/// Represents a HSV + Alpha color
	/// </summary>
	public struct HsvaColor
	{
		/// <summary>
		/// Represents an Hue color spectrum
		/// </summary>
		public static IEnumerable<WpfColor> Spectrum => m_Spectrum;
		/// <summary>
		/// Built once in the static constructor and shared by all instances.
		/// </summary>
		private static readonly IEnumerable<WpfColor> m_Spectrum;

		/// <summary>
		/// A default HsvaColor has every field at 0, which is in range and converts to transparent
		/// black.
		/// </summary>
		private double m_A;
		private double m_H;
		private double m_S;
		private double m_V;

		#region Construction
		static HsvaColor()
		{
			m_Spectrum = GenerateSpectrum();
		}

		private static IEnumerable<WpfColor> GenerateSpectrum()
		{
			return GenerateSpectrum(1.0);
		}

		private static IEnumerable<WpfColor> GenerateSpectrum(double alpha)
		{
			List<WpfColor> spectrum = new List<WpfColor>(8);

			// Hues 0 to 336 in 12-degree steps. Adding hue 0 again after them closes the loop to
			// red, giving 30 colours.
			for (int i = 0; i < 29; i++)
				spectrum.Add(ToARGB(i * 12, 1, 1, alpha));

			spectrum.Add(ToARGB(0, 1, 1, alpha));

			// Wrapped as read-only because the list is shared.
			return spectrum.AsReadOnly();
		}
		#endregion

		#region Conversions

		/// <summary>
		/// Converts an HsvaColor to an ARGB color
		/// </summary>
		/// <param name="color">The HsvaColor to convert</param>
		/// <returns>The ARGB color corresponding to the given HSV color</returns>
		public static WpfColor ToARGB(HsvaColor color)
		{
			return ToARGB(color.m_H, color.m_S, color.m_V, color.m_A);
		}

		/// <summary>
		/// Converts an HsvaColor to an ARGB color
		/// </summary>
		/// <param name="hue">Hue</param>
		/// <param name="saturation">Saturation</param>
		/// <param name="value">Value</param>
		/// <param name="alpha">Alpha</param>
		/// <returns>The ARGB color corresponding to the given HSV color</returns>
		public static WpfColor ToARGB(double hue, double saturation, double value, double alpha)
		{
			// 360 is accepted as well as 0.
			if (hue < 0 || hue > 360)
				throw new ArgumentOutOfRangeException(nameof(hue), "Hue value should range from 0 to 360");

			if (saturation < 0 || saturation > 1)
				throw new ArgumentOutOfRangeException(nameof(saturation), "Saturation value should range from 0 to 1");

			if (value < 0 || value > 1)
				throw new ArgumentOutOfRangeException(nameof(value), "Brightness value should range from 0 to 1");

			if (alpha < 0 || alpha > 1)
				throw new ArgumentOutOfRangeException(nameof(alpha), "Transparency value should range from 0 to 1");

			//Init with zero
			double redComp = 0;
			double greenComp = 0;
			double blueComponent = 0;

			//If no saturation straight to gray
			if (saturation == 0)
			{
				double gray = value;

				blueComponent = gray;
				greenComp = gray;
				redComp = gray;
			}
			else
			{
				// Splits the hue into a 60-degree sector and a fraction within it: hue 90 gives
				// sector 1 and fraction 0.5.
				hue = (hue % 360) / 60;
				var horizontalComponent = (int)Math.Floor(hue).Wrap(0, 5.0, true);
				double fractionalComponent = hue - horizontalComponent;
				// For hue 90 with full saturation and value, these give 0, 0.5 and 0.5, so sector
				// 1 yields red 0.5, green 1 and blue 0.
				var firstComponent = value * (1.0 - saturation);
				var secondComponent = value * (1.0 - (saturation * fractionalComponent));
				var thirdComponent = value * (1.0 - (saturation * (1.0 - fractionalComponent)));

				switch (horizontalComponent)
				{
					case 0:
						{
							redComp = value;
							greenComp = thirdComponent;
							blueComponent = firstComponent;
							break;
						}
					case 1:
						{
							redComp = secondComponent;
							greenComp = value;
							blueComponent = firstComponent;
							break;
						}
					case 2:
						{
							redComp = firstComponent;
							greenComp = value;
							blueComponent = thirdComponent;
							break;
						}
					case 3:
						{
							redComp = firstComponent;
							greenComp = secondComponent;
							blueComponent = value;
							break;
						}
					case 4:
						{
							redComp = thirdComponent;
							greenComp = firstComponent;
							blueComponent = value;
							break;
						}
					// Handles sector 5, from magenta back towards red.
					default:
						{
							redComp = value;
							greenComp = firstComponent;
							blueComponent = secondComponent;
							break;
						}
				}
			}

			// Components from 0 to 1 are scaled to bytes: 0.5 gives 127.5, which rounds to 128.
			return WpfColor.FromArgb((byte)Math.Round(alpha * 255), (byte)Math.Round(redComp * 255), (byte)Math.Round(greenComp * 255), (byte)Math.Round(blueComponent * 255));
		}
		#endregion

		#region Properties
		/// <summary>
		/// Hue value
		/// </summary>
		public double H
		{
			get
			{
				return m_H;
			}

			set
			{
				if (value < 0 || value > 360)
					throw new ArgumentOutOfRangeException(nameof(H), "Hue value should range from 0 to 360");

				m_H = value;
			}
		}

		/// <summary>
		/// Saturation value
		/// </summary>
		public double S
		{
			get
			{
				return m_S;
			}

			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException(nameof(S), "Saturation value should range from 0 to 1");

				m_S = value;
			}
		}

		/// <summary>
		/// Value
		/// </summary>
		public double V
		{
			get
			{
				return m_V;
			}

			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException(nameof(V), "Brightness value should range from 0 to 1");

				m_V = value;
			}
		}

		/// <summary>
		/// Alpha value
		/// </summary>
		public double A
		{
			get
			{
				return m_A;
			}

			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("Alpha", "Transparency value should range from 0 to 1");

				m_A = value;
			}
		}
		#endregion

		/// <summary>
		/// Create a new HsvaColor from given paramters
		/// </summary>
		/// <param name="hue">Hue value</param>
		/// <param name="saturation">Saturation value</param>
		/// <param name="value">Value value</param>
		/// <param name="alpha">Alpha value</param>
		public HsvaColor(double hue, double saturation, double value, double alpha)
		{
			if (hue < 0 || hue > 360)
				throw new ArgumentOutOfRangeException(nameof(hue), "Hue value should range from 0 to 360");

			if (saturation < 0 || saturation > 1)
				throw new ArgumentOutOfRangeException(nameof(saturation), "Saturation value should range from 0 to 1");

			if (value < 0 || value > 1)
				throw new ArgumentOutOfRangeException(nameof(value), "Brightness value should range from 0 to 1");

			if (alpha < 0 || alpha > 1)
				throw new ArgumentOutOfRangeException(nameof(alpha), "Transparency value should range from 0 to 1");

			m_H = hue;
			m_S = saturation;
			m_V = value;
			m_A = alpha;
		}

		/// <summary>
		/// Convert the HsvaColor to an ARGB color
		/// </summary>
		/// <returns>The converted ARGB color</returns>
		public WpfColor ToARGB()
		{
			return ToARGB(this);
		}

		public override string ToString()
		{
			// The numbers are formatted with the current culture.
			return "(" + this.m_H.ToString() + ", " + this.m_S.ToString() + ", " + this.m_V.ToString() + ", " + this.m_A.ToString() + ") [" + this.ToARGB().ToString() + "]";
		}
	}
}
