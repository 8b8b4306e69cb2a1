/*
 * Counts the bytes of a string in a chosen encoding and hands that count to
 * BaseNumberToBooleanConverter. The Operation given to the constructor then decides the boolean.
 */
using System;
using System.Globalization;
using System.Text;
using DalroVio.Controls.Converters;
using static DalroVio.Controls.Converters.BaseNumberToBooleanConverter;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public abstract class BaseStringBytesCountToBooleanConverter : BaseNumberToBooleanConverter
    {
        protected BaseStringBytesCountToBooleanConverter(Operation operation)
            : base(operation)
        { }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // A non-string value, null included, is treated as a count of zero.
            if (!(value is string str))
                return base.Convert(0, targetType, parameter, cultureInfo);

            Encoding enc;

            if (parameter is string param)
            {
                // The parameter form is "x_encodingName". For example, "32_utf-16" passes "32" to
                // the base, and "ab" then counts 4 bytes instead of 2 in UTF-8. A parameter
                // without a second token stays unchanged and UTF-8 is used. Tokens after the
                // second are ignored, and Encoding.GetEncoding throws for an unknown name.
                var values = param.Split('_', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (values.Length > 1)
                {
                    parameter = values[0];
                    enc = Encoding.GetEncoding(values[1]);
                }
                else
                    enc = Encoding.UTF8;
            }
            else
                enc = Encoding.UTF8;

            var count = enc.GetByteCount(str);
            return base.Convert(count, targetType, parameter, cultureInfo);
        }
    }
}
