/*
 * Formats a double as compact decimal text through a shared converter. The converter uses a
 * parameter of 2 and the None, Milli and Micro prefixes. GetFormat returns this instance only for
 * ICustomFormatter, which lets string.Format send arguments through Format.
 */
using System;
using System.Globalization;
using DalroVio.Controls.Converters;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Windows.FormatProviders
{
    public class TinyValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        private static readonly NumberToCompactDecimalTextConverter m_Converter = new NumberToCompactDecimalTextConverter();
        private static readonly NumberToCompactDecimalTextConverterParameter m_Parameter = new NumberToCompactDecimalTextConverterParameter(2, DecimalUnitMeasurePrefix.None, DecimalUnitMeasurePrefix.Milli, DecimalUnitMeasurePrefix.Micro);

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // The format string is a composite template around the converted text, not a numeric
            // format. For example, "[{0}]" wraps the text, and an empty format gives the text
            // alone. The value must be a boxed double or the cast throws.
            return string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, m_Converter.Convert((double)arg, typeof (string), m_Parameter, CultureInfo.CurrentCulture) as string);
        }

        public object GetFormat(Type formatType)
        {
            // Every other format type gets null, which sends callers to their default formatting.
            if (formatType == typeof (ICustomFormatter))
            {
                return this;
            }

            return null;
        }
    }
}
