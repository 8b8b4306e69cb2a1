using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.DSP4.Converters
{
    /// <summary>
    /// Convert a <see cref="Equalizer"/> (as VALUE) in to a <see cref="Brush"/> using a custom array (as CommandParameter) 
    /// (the parent channel's index is used as array item index)
    /// </summary>
    [ValueConversion(typeof(Equalizer), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class EqualizerToBrushConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly EqualizerToBrushConverter _Instance = new EqualizerToBrushConverter();
        }

        #endregion

        #region IValueConverter

        public static EqualizerToBrushConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// (<see cref="IValueConverter.Convert(object, Type, object, CultureInfo)"/>) 
        /// Convert a <see cref="Equalizer"/> (as VALUE) in to a <see cref="Brush"/> using a custom array (as CommandParameter) 
        /// (the parent channel's index is used as array item index)
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Equalizer equalizer = value as Equalizer;
            if (equalizer != null)
            {
                Brush[] list = parameter as Brush[];
                if (list != null)
                {
                    // The brush follows the parent channel's index, wrapped into the array's range
                    // the same way as for channels.
                    DSP4Channel channel = equalizer.ParentOrDefault<DSP4Channel>();
                    if (channel != null)
                    {
                        int index = channel.Index.Wrap(0, list.Length - 1);
                        return list[index];
                    }
                    else
                    {
                        // With no parent channel the last brush is used. An empty array falls back
                        // to PaleVioletRed.
                        Brush brush = list.LastOrDefault();
                        return (brush ?? Brushes.PaleVioletRed);
                    }
                }
            }

            // Binding.DoNothing leaves the target untouched when the value is not an Equalizer or
            // the parameter is not a Brush[].
            return Binding.DoNothing;
        }

        /// <summary>
        /// (<see cref="IValueConverter.ConvertBack(object, Type, object, CultureInfo)"/>) 
        /// Converting a <see cref="Brush"/> back in to a <see cref="Equalizer"/> is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Equalizer");
        }

        #endregion
    }
}
