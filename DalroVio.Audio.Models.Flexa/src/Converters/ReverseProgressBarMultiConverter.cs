/*
 * Combines three bound doubles into one number, the first plus the second minus the third; any
 * other input leaves the target unchanged, and the converter is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ReverseProgressBarMultiConverter : IMultiValueConverter
    {

        public static ReverseProgressBarMultiConverter Default => Instancer._Instance;

        #region Singleton

        /// <summary>
        /// Initializes a new instance of the <see cref="ReverseProgressBarMultiConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private ReverseProgressBarMultiConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly ReverseProgressBarMultiConverter _Instance
                = new ReverseProgressBarMultiConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are required; a binding with two or four sources gets
            // DoNothing.
            if (values == null || values.Length != 3)
                return Binding.DoNothing;

            // The as double? casts only accept boxed doubles, so a boxed int or
            // DependencyProperty.UnsetValue becomes null and stops the conversion below.
            double? v0 = values[0] as double?;
            double? v1 = values[1] as double?;
            double? v2 = values[2] as double?;

            if (!v0.HasValue || !v1.HasValue || !v2.HasValue)
                return Binding.DoNothing;

            // With 10, 100 and 30 the result is 10 + (100 - 30) = 80.
            return v0.Value + (v1.Value - v2.Value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
