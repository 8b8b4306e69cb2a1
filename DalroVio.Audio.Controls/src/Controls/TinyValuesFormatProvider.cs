/*
 * Formats numbers by passing each one to NumberToCompactDecimalTextConverter, with a shared
 * parameter allowing no prefix, milli and micro, under the current culture. GetFormat returns this
 * object only for ICustomFormatter, so string.Format routes each argument to Format.
 */
using System;
using DalroVio.Controls.Converters;
using DalroVio.Globalization;

namespace DalroVio.Audio.Controls
{
	public class TinyValuesFormatProvider : IFormatProvider, ICustomFormatter
	{
		private static readonly NumberToCompactDecimalTextConverter m_Converter = new NumberToCompactDecimalTextConverter();
		private static readonly NumberToCompactDecimalTextConverterParameter m_Parameter = 
			new NumberToCompactDecimalTextConverterParameter(DecimalUnitMeasurePrefix.None, DecimalUnitMeasurePrefix.Milli, DecimalUnitMeasurePrefix.Micro);
        
        public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// arg must be a boxed double. The converted text fills the format, or stands alone
			// when format is null or empty.
			return string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, m_Converter.Convert((double)arg, typeof(string), m_Parameter, System.Globalization.CultureInfo.CurrentCulture) as string);
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }
    }
}
