/*
 * Turns a double height into a uniform CornerRadius of half that height. This makes the rounding
 * on each short side span the full height of the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class HeightToFullCornerRadiusConverter : IValueConverter
    {
        #region Singleton implementation

        public static HeightToFullCornerRadiusConverter Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly HeightToFullCornerRadiusConverter _Instance = new HeightToFullCornerRadiusConverter();
        }

        #endregion

        private HeightToFullCornerRadiusConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double height)
            {
                // For example, height 30 gives radius 15 on all four corners. A boxed int or any
                // non-double value falls through to DoNothing.
                return new CornerRadius(height / 2);
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
