using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Windows.Markup.Localization
{
    /// <summary>
    /// A binding to the localized text of a key in a localization source. Key and Source are
    /// bindings themselves; the text is looked up in the culture of the target element (its
    /// Language, see AttachedBehaviours.Localization), so it follows language changes.
    /// </summary>
    public class LocalizedText : MultiBinding
    {
        private BindingBase m_key;
        private BindingBase m_source;

        public LocalizedText()
        {
            Mode = BindingMode.OneWay;
            Converter = TextConverter.Default;
        }

        /// <summary>
        /// Binding giving the key (a string).
        /// </summary>
        public BindingBase Key
        {
            get => m_key;
            set
            {
                m_key = value;
                rebuildBindings();
            }
        }

        /// <summary>
        /// Binding giving the <see cref="LocalizationSource"/> that holds the key.
        /// </summary>
        public BindingBase Source
        {
            get => m_source;
            set
            {
                m_source = value;
                rebuildBindings();
            }
        }

        /// <summary>
        /// Key comes first and Source second, whatever order they are set in.
        /// </summary>
        private void rebuildBindings()
        {
            Bindings.Clear();
            if (m_key != null)
            {
                Bindings.Add(m_key);
            }
            if (m_source != null)
            {
                Bindings.Add(m_source);
            }
        }

        private sealed class TextConverter : IMultiValueConverter
        {
            internal static readonly TextConverter Default = new TextConverter();

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                if (values.Length < 2 || !(values[0] is string key) || !(values[1] is LocalizationSource source))
                {
                    return DependencyProperty.UnsetValue;
                }

                return DalroVio.Globalization.LocalizationManager.GetResource<string>(source, key, culture);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException("A localized text cannot be converted back to its key");
            }
        }
    }
}
