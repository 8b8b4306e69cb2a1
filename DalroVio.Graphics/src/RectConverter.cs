using System;
using System.ComponentModel;
using System.Globalization;

namespace DalroVio.Graphics
{
	/// <summary>
	/// Converts a <see cref="Rect"/> to and from its text "x,y,width,height" (invariant numbers), or "Empty".
	/// </summary>
	public class RectConverter : TypeConverter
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
				if (text.Trim() == "Empty")
					return Rect.Empty;

				double[] values = ConverterText.ParseNumbers(text, 4);
				return new Rect(values[0], values[1], values[2], values[3]);
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Rect rect)
				return rect.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
