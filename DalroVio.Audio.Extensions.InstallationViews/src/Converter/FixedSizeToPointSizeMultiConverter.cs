/*
 * Chooses between two double values according to a UIControlSize, so one binding can switch a
 * dimension between a large and a small setting.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.InstallationViews.Enums;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class FixedSizeToPointSizeMultiConverter : IMultiValueConverter
    {
        public static FixedSizeToPointSizeMultiConverter Default => Instancer._Default;

        private FixedSizeToPointSizeMultiConverter()
        {
        }

        /// <summary>
        /// Converts the element size to a double:<br/>
        ///   - Values[0]: <see cref="UIControlSize">Size</see>
        ///   - Values[1]: Larger value
        ///   - Values[2]: Smaller value
        /// </summary>
        /// <param name="values">List of inputs for the conversion</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array is not checked here and would throw on Length.
            if (values.Length != 3)
                return Binding.DoNothing;

            // Both sizes must already be boxed doubles. An int literal or a string fails the
            // pattern and leaves the target unchanged.
            if (values[0] is not UIControlSize availability || values[1] is not double largerValue || values[2] is not double smallerValue)
                return Binding.DoNothing;

            // For [Small, 24.0, 16.0] the result is 16.0. Any other UIControlSize member gives
            // Binding.DoNothing.
            return availability switch
            {
                UIControlSize.Large => largerValue,
                UIControlSize.Small => smallerValue,
                _ => Binding.DoNothing
            };
        }

        /// <summary>
        /// Going back is impossible because the size enum is lost once one double is picked.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");

        private static class Instancer
        {
            public static readonly FixedSizeToPointSizeMultiConverter _Default = new FixedSizeToPointSizeMultiConverter();
        }
    }
}
