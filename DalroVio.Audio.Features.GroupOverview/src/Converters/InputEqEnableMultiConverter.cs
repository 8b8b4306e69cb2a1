/*
 * Combines boolean bindings into one enable state. When the first two values are both set the
 * result is their logical AND; otherwise it falls back to the value at index 2.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class InputEqEnableMultiConverter : IMultiValueConverter
    {
        public static InputEqEnableMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly InputEqEnableMultiConverter _Instance = new InputEqEnableMultiConverter();
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: true and false give false even when values[2] is true. values[2] is used
            // only when either of the first two is unset, and if all three are unset the target
            // keeps its value.
            if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
            {
                //groupproperty is single channel
                return (((bool)values[0]) & ((bool)values[1]));
            }

            if (values[2] != DependencyProperty.UnsetValue)
            {
                return (bool)values[2];
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }

        #endregion
    }
}
