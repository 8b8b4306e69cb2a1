/*
 * Maps a value to Visible or Collapsed: null or empty text collapses, "∞" shows, and numeric text
 * shows unless it is zero. Text that fails to parse as a number falls back to Visible. One shared
 * instance is exposed through Default.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Media.Effects;

namespace DalroVio.Controls.Converters
{
    public class ZeroToVisibilityConverter : IValueConverter
    {
        public static ZeroToVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Null, or a value whose text is empty, always collapses.
                if ((value == null) || (value.ToString() == string.Empty))
                    return Visibility.Collapsed;

                // Checked before parsing, so this symbol is treated as a nonzero value.
                if (value.ToString() == "∞")
                    return Visibility.Visible;

                // Parsing uses the thread's current culture, not the culture argument. Example:
                // "0" collapses and "3.5" shows where "." is the decimal separator.
                return System.Convert.ToDouble(value.ToString()) != 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            catch { }

            // Reached when parsing throws: any non-null value with non-empty text, such as "abc",
            // becomes Visible.
            return (value != null) && (value.ToString() != "") ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from visibility value to bool");
        }

        #region Nested types

        private static class Instancer
        {
            #region Fields

            internal static readonly ZeroToVisibilityConverter _Instance = new ZeroToVisibilityConverter();

            #endregion Fields
        }

        #endregion Nested types
    }
}
