using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.DSP4.Converters
{
    /// <summary>
    /// Convert a <see cref="DSP4Channel"/> (as VALUE) in to a <see cref="Brush"/> using a custom array (as CommandParameter) 
    /// (the index is used as array's item index)
    /// </summary>
    [ValueConversion(typeof(DSP4Channel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class ChannelToBrushConverter : IValueConverter
    {
        #region Instancer

        /// <summary>
        /// Nested holder class so the shared instance is created on first use of Default, not when
        /// the converter type is first touched.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ChannelToBrushConverter _Instance = new ChannelToBrushConverter();
        }

        #endregion

        #region IConverter

        /// <summary>
        /// Shared instance for use from XAML via x:Static; the converter keeps no state, so one
        /// instance can serve every binding.
        /// </summary>
        public static ChannelToBrushConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// (<see cref="IValueConverter.Convert(object, Type, object, CultureInfo)"/>) 
        /// Convert a <see cref="DSP4Channel"/> (as VALUE) in to a <see cref="Brush"/> using a custom array (as CommandParameter) 
        /// (the index is used as array's item index).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DSP4Channel channel = value as DSP4Channel;
            if (channel != null)
            {
                Brush[] list = parameter as Brush[];
                if (list != null)
                {
                    // Wraps the channel index into the brush array's range, so any channel index
                    // picks a brush even when there are fewer brushes than channels. An empty
                    // array gives an upper bound of -1.
                    int index = channel.Index.Wrap(0, list.Length - 1);
                    return list[index];
                }
            }

            // Binding.DoNothing leaves the target untouched when the value is not a channel or the
            // parameter is not a Brush[].
            return Binding.DoNothing;
        }

        /// <summary>
        /// (<see cref="IValueConverter.ConvertBack(object, Type, object, CultureInfo)"/>) 
        /// Converting a <see cref="Brush"/> back in to a <see cref="DSP4Channel"/> is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        #endregion
    }
}
