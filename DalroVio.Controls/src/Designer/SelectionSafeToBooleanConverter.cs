/*
 * Binding converter that yields false for every input, whatever the value, parameter or culture.
 * It is shared through the lazily created Default instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace DalroVio.Controls.Designer
{
    public class SelectionSafeToBooleanConverter : IValueConverter
    {
        public static SelectionSafeToBooleanConverter Default => Instancer._Instance;
        private static class Instancer
        {
            internal static readonly SelectionSafeToBooleanConverter _Instance = new SelectionSafeToBooleanConverter();
        }
        private SelectionSafeToBooleanConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
        /// <summary>
        /// ConvertBack always throws, so use this converter only in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
