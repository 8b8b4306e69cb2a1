using System;
using System.ComponentModel;
using System.Globalization;

namespace DalroVio.Graphics.Media
{
	/// <summary>
	/// Converts a <see cref="Color"/> to and from its text: #AARRGGBB, or #RRGGBB for an opaque colour.
	/// </summary>
	public class ColorConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string text)
				return Parse(text.Trim());

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Color color)
				return color.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}

		private static Color Parse(string text)
		{
			uint argb;
			if (!text.StartsWith("#", StringComparison.Ordinal) || (text.Length != 7 && text.Length != 9)
				|| !uint.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
				throw new FormatException("'" + text + "' is not a colour: #AARRGGBB or #RRGGBB expected");

			// Six digits carry no alpha: the colour is opaque.
			if (text.Length == 7)
				argb |= 0xFF000000;

			return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
		}
	}
}
