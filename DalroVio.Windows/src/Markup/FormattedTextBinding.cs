using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// A binding to a formatted text: <see cref="Format"/> gives the composite format string (for
    /// example a <see cref="Localization.LocalizedText"/>, so the text follows language changes)
    /// and the <see cref="MultiBinding.Bindings"/> give its arguments, in order.
    /// </summary>
    public class FormattedTextBinding : MultiBinding
    {
        private BindingBase m_format;

        public FormattedTextBinding()
        {
            Mode = BindingMode.OneWay;
            Converter = FormatConverter.Default;
        }

        /// <summary>
        /// Binding giving the format string; it is always the first of the bindings, whatever
        /// order the format and the arguments are set in.
        /// </summary>
        public BindingBase Format
        {
            get => m_format;
            set
            {
                if (m_format != null)
                {
                    Bindings.Remove(m_format);
                }
                m_format = value;
                if (value != null)
                {
                    Bindings.Insert(0, value);
                }
            }
        }

        private sealed class FormatConverter : IMultiValueConverter
        {
            internal static readonly FormatConverter Default = new FormatConverter();

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Until the format has a value there is no text to show.
                if (values.Length == 0 || !(values[0] is string format))
                {
                    return DependencyProperty.UnsetValue;
                }

                return string.Format(culture, format, values.Skip(1).ToArray());
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
