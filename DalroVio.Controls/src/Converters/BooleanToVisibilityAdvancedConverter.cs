/*
 * Maps a boolean to Visible or to a chosen non-visible state, and maps it back again. NotBoolean
 * inverts the boolean in both directions. The constructor is private, so only the two shared
 * instances exist.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class BooleanToVisibilityAdvancedConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly BooleanToVisibilityAdvancedConverter _Instance = new BooleanToVisibilityAdvancedConverter(false);
            internal static readonly BooleanToVisibilityAdvancedConverter _Invert = new BooleanToVisibilityAdvancedConverter(true);
        }

        public static BooleanToVisibilityAdvancedConverter Default => Instancer._Instance;
        public static BooleanToVisibilityAdvancedConverter NotBoolean => Instancer._Invert;

        private readonly bool m_invert;
        private BooleanToVisibilityAdvancedConverter(bool invert)
        {
            m_invert = invert;
        }

        public object Convert(object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // A value that is not a bool counts as true, so null or unset input shows the element,
            // or hides it under NotBoolean.
            bool result = true;
            var returnVisibility = Visibility.Hidden;

            if (value is bool)
            {
                result = (bool)value;
            }

            if (m_invert)
            {
                result = !result;
            }

            // Only a boxed Visibility is honoured; a parameter of any other type, including a
            // string, leaves the result at Hidden.
            if (parameter is Visibility)
            {
                returnVisibility = (Visibility)parameter;
            }

            return result ? Visibility.Visible : returnVisibility;
        }

        public object ConvertBack(object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var returnVisibility = Visibility.Visible;

            if (value is Visibility)
            {
                returnVisibility = (Visibility)value;
            }

            // Only Visible maps to true; Hidden and Collapsed both map to false, and a value that
            // is not a Visibility is read as Visible.
            bool result = returnVisibility == Visibility.Visible;

            if (m_invert)
            {
                result = !(returnVisibility == Visibility.Visible);
            }

            return result;
        }
    }
}
