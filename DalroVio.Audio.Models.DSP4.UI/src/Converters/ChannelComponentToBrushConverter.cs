/*
 * Picks a brush for an output-equalizer component by the index of the channel that owns it, so
 * every control of one channel gets the same colour. Convert walks from the bound component to its
 * parent DSP4OutputEqualizer, then to that equalizer's Channel. It uses the channel's Index to
 * choose from the Brush array passed as the converter parameter. The shared instance comes from
 * Default, which a nested holder creates.
 */
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Extensions;
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    // Parameters:
    //  - Type of the source component in the ancestors chain
    //  - Type of the binding return object
    //  - Type of the binding paramer (null if not needed)
    [ValueConversion(typeof(DSP4Channel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class ChannelComponentToBrushConverter : IValueConverter
    {
        public static ChannelComponentToBrushConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a RemoteableComponent<Double> whose AclParent is a
                // DSP4OutputEqualizer. Any other type makes these casts throw InvalidCastException
                // instead of falling through to DoNothing.
                var channel = ((DSP4OutputEqualizer)((DalroVio.Entities.Components.Base.RemoteableComponent<Double>)value).AclParent).Channel;

                if (channel != null)
                {
                    var brushes = parameter as Brush[];

                    if (brushes != null)
                    {
                        // Index is passed through Wrap with 0 and the brush count as bounds before
                        // indexing, so a channel index is fitted to however many brushes the XAML
                        // supplies.
                        var index = channel.Index.Wrap(0, brushes.Length, false);

                        return brushes[index];
                    }
                }
            }

            // Reached for a null value, a null channel, or a parameter that is not a Brush[]; the
            // target is left unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        #region INSTANCER

        private static class Instancer
        {
            internal static readonly ChannelComponentToBrushConverter _Instance;

            static Instancer()
            {
                _Instance = new ChannelComponentToBrushConverter();
            }
        }

        #endregion
    }
}
