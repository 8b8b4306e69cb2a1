/*
 * Picks a brush for a channel for WPF bindings, using the channel's index to choose from a Brush
 * array passed as the converter parameter. A single shared instance is exposed through Default and
 * held by a nested static class. Input that isn't a channel, or a parameter that isn't a Brush
 * array, yields Binding.DoNothing, and converting back is refused.
 */
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Converters
{
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class ChannelToBrushConverter : IValueConverter
    {
        #region Pattern Singleton
        public static ChannelToBrushConverter Default
        {
            get { return Instancer._Instance; }
        }

        static class Instancer
        {
            internal static readonly ChannelToBrushConverter _Instance = new ChannelToBrushConverter();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var channel = value as QuattroCanaliNonDSPChannel;
            if (channel != null)
            {
                var brushes = parameter as Brush[];
                if (brushes != null)
                {
                    // Wrap comes from DalroVio.Extensions, so its range rule is taken on trust;
                    // with an empty array the upper bound is -1.
                    int brushIndex = channel.Index.Wrap(0, brushes.Length - 1);
                    return brushes[brushIndex];
                }
            }

            // DoNothing makes the binding leave the target property's current value in place
            // instead of setting null.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throwing here limits the converter to one-way bindings.
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }
    }
}
