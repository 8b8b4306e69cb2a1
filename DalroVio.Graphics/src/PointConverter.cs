using System;
using System.ComponentModel;
using System.Globalization;

namespace DalroVio.Graphics
{
	/// <summary>
	/// Converts a <see cref="Point"/> to and from its text "x,y" (invariant numbers).
	/// </summary>
	public class PointConverter : TypeConverter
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
			{
				double[] values = ConverterText.ParseNumbers(text, 2);
				return new Point(values[0], values[1]);
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Point point)
				return point.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
