/*
 * Picks a brush for a bound component from a brush array passed as the converter parameter,
 * choosing by the index of the channel that contains the component. The value must be a
 * RemoteableComponent of double whose Container is a channel. Each failed step returns
 * Binding.DoNothing, so the target keeps its current brush. The converter keeps no per-call state,
 * so the single Default instance serves every binding, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Converters
{
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class RemoteableComponentToBrushConverter : IValueConverter
    {
        #region Singleton implementation

        public static RemoteableComponentToBrushConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal readonly static RemoteableComponentToBrushConverter _Instance = new RemoteableComponentToBrushConverter();
        }

        #endregion

        #region IValueConverter Implementation

        /// <summary>
        /// Converts a value from a RemoteableComponent value to a Brush value
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }

            // Components of any other generic type fail this "as" test, so only double-valued
            // components get a brush.
            RemoteableComponent<double> component = value as RemoteableComponent<double>;
            // Check for null
            if (component == null)
            {
                return Binding.DoNothing;
            }

            // Check for null
            QuattroCanaliNonDSPChannel channel = (QuattroCanaliNonDSPChannel)component.Container;
            // The container is cast rather than tested, so a non-channel container throws; only a
            // null container reaches the DoNothing path below.
            if (channel != null)
            {
                // Check parameter is a brush array
                Brush[] brushes = parameter as Brush[];
                if (brushes != null)
                {
                    // Get brush
                    Int32 index = channel.Index.Wrap(0, brushes.Length);
                    return brushes[index];
                }
            }
            // A missing channel and a parameter that is not a Brush array both end here.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Conversion back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        #endregion
    }
}
