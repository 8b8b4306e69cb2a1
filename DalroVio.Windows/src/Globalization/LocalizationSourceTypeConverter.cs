/*
 * Lets a LocalizationSource be written as a string of the form key@source, for example as an
 * attribute value, and turns values back into strings through ToString. Parsing splits the text on
 * '@' and trims both parts. Any other shape throws an exception.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Windows.Globalization
{
    public class LocalizationSourceTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are parsed here; other source types are left to the base converter.
            return typeof(string).IsAssignableFrom(sourceType)
                || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return typeof(string).IsAssignableFrom(destinationType)
                || typeof(BindingBase).IsAssignableFrom(destinationType)
                || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            // Null, non-string or empty input goes to the base converter.
            if (string.IsNullOrEmpty(text))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Empty pieces are dropped, so "greeting@@Strings" still yields two parts, while
            // "a@b@c" yields three and is rejected.
            var localizationTexts = text.Split(new[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
            if (localizationTexts.Length == 2)
            {
                var source = localizationTexts[1].Trim();
                // The key comes before the '@' and the source after it, but the constructor takes
                // the source first.
                var key = localizationTexts[0].Trim();

                // A part that is only whitespace is empty after trimming, so it falls through to
                // the exception.
                if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(key))
                {
                    return new LocalizationSource(source, key);
                }
            }

            throw new InvalidOperationException(string.Format("The string '{0}' does not represent a valid {1} object", text, typeof(LocalizationSource)));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!typeof(string).IsAssignableFrom(destinationType))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            return value.ToString();
        }
    }
}
