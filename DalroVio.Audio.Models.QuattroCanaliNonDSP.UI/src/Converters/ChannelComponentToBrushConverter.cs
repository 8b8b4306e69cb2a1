using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// Converter used to obtain the brush of the channel owning
    /// the component specified.
    /// </summary>
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class ChannelComponentToBrushConverter : IValueConverter
    {
        #region Instance Pattern

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static ChannelComponentToBrushConverter Default
        {
            get
            {
                // One shared instance; the converter holds no state, so all bindings can use it.
                return Instancer._Instance;
            }
        }

        private static class Instancer
        {
            internal static readonly ChannelComponentToBrushConverter _Instance = new ChannelComponentToBrushConverter();
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the <b>Binding</b> engine.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a RemoteableComponent<double>, otherwise the cast throws. A
                // Parent that is null falls through to DoNothing.
                QuattroCanaliNonDSPChannel channel = (QuattroCanaliNonDSPChannel)((RemoteableComponent<double>)value).Parent;
                if (channel != null)
                {
                    Brush[] brushes = parameter as Brush[];
                    if (brushes != null)
                    {
                        // The channel index is wrapped into the brush array's range before
                        // indexing, so channels are coloured from the brushes passed as parameter.
                        int divisionNumber = channel.Index.Wrap(0, brushes.Length, false);
                        return brushes[divisionNumber];
                    }
                }
            }

            // Leaves the target unchanged when the value, the parent channel or the brush
            // parameter is missing.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        #endregion
    }
}
