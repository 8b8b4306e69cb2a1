/*
 * Multi-binding converter that shows an element while a measured input current is below the
 * device's maximum mains current setting and hides it otherwise. Default returns one shared
 * instance, and ConvertBack throws.
 */
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using System;
using System.Globalization;
using System.Windows;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    [System.Windows.Data.ValueConversion(typeof(double), typeof(string))]
    public class MaxMainsCurrentToVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Property providing the converter instance
        /// </summary>
        public static MaxMainsCurrentToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private static class Instancer
        {
            internal static readonly MaxMainsCurrentToVisibilityConverter _Instance = new MaxMainsCurrentToVisibilityConverter();
        }

        public MaxMainsCurrentToVisibilityConverter()
        {
        }

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects exactly a double current followed by a state-details provider. Anything else
            // returns Binding.DoNothing, so the target keeps its current value.
            if (value.Length != 2 || value[0] is double == false || value[1] is IProvideStateDetails == false)
                return System.Windows.Data.Binding.DoNothing;

            var inputCurrent = (double)value[0];
            var remoteable = (IProvideStateDetails)value[1];

            IRangedStateDetails<double> mainsSettingsMaxAmperageState;
            // When no ranged details exist for the max mains current state, the target is left
            // unchanged as well.
            if (!remoteable.TryGetStateDetails((MaxMainsCurrentStateDescriptor.Instance), out mainsSettingsMaxAmperageState))
                return System.Windows.Data.Binding.DoNothing;
            // The comparison is strictly less than. With a maximum of 10, a current of 9.5 gives
            // Visible and 10 gives Hidden, which still reserves the element's layout space.
            return inputCurrent < mainsSettingsMaxAmperageState.Maximum ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// is never called
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
