/*
 * Picks the mute state from the first set value of two bindings, preferring the first; if neither
 * is set, the target keeps its value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class MuteMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            public static readonly MuteMultiConverter _Instance = new MuteMultiConverter();
        }

        public static MuteMultiConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
           if(values[0] != DependencyProperty.UnsetValue)
                return (bool)values[0];

           else if (values[1] != DependencyProperty.UnsetValue)
                return (bool)values[1];

            return System.Windows.Data.Binding.DoNothing;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Converting back passes the target value on as a single-element array.
            return new object[] { value };
        }
    }
}
