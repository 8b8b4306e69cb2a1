using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// A converter that takes in a <see cref="Component&lt;double>"/> instance such as <see
    /// cref="RemoteableComponent&lt;TValue>"/> and an array argument of <see cref="Brush"/> instances
    /// and returns the brush corresponding to the parent channel.
    /// </summary>
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class RemoteableComponentToBrushConverter : IValueConverter
    {
        /// <summary>  Gets the default.</summary>
        ///
        /// <value> The default.</value>
        public static RemoteableComponentToBrushConverter Default => Instancer._Instance;

        /// <summary>  Converts.</summary>
        ///
        /// <param name="value">     The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter"> The parameter.</param>
        /// <param name="culture">   The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cast the value to an RMC.
            var remComponent = value as RemoteableComponent<double>;

            // The binding must be for an RMC.
            if (remComponent == null)
                return Binding.DoNothing;

            // Get the container of the RMC.
            var channel = (QuattroCanaliNonDSPChannel)remComponent.Container;

            // If the container is a channel instance then convert to its corresponding brush.
            if (channel != null)
            {
                // The brushes are expected to be passed in with the binding.
                // First convert to array.
                var colors = parameter as Brush[];
                // Now convert the channel ID to the corresponding brush.
                if (colors != null)
                {
                    // The brush is chosen by the channel's Index, so the order of the Brush array
                    // passed as the binding parameter sets each channel's colour. A parameter that
                    // is not a Brush array, or a missing one, leaves the target unchanged.
                    var index = channel.Index.Wrap(0, colors.Length, false);
                    // Every control of the same channel gets the same brush, because the colour
                    // depends only on the channel and not on the component.
                    return colors[index];
                }
            }

            //If Nothing found just return
            return Binding.DoNothing;
        }

        /// <summary>  Convert back.</summary>
        ///
        /// <exception cref="NotSupportedException"> Thrown when a Not Supported error condition occurs.</exception>
        ///
        /// <param name="value">       The value.</param>
        /// <param name="targetType">  Type of the target.</param>
        /// <param name="parameter">   The parameter.</param>
        /// <param name="culture">     The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("Cannot convert back from Brush to Channel");

        /// <summary>  An Instancer.</summary>
        ///
        /// <remarks>
        /// This class is required so the converter can be instanciated thread-safely through
        /// reference directly from XAML.
        /// </remarks>
        private static class Instancer
        {
            /// <summary>
            /// The CLR runs the type initializer once, so every XAML reference shares this single
            /// instance.
            /// </summary>
            internal static readonly RemoteableComponentToBrushConverter _Instance =
            new RemoteableComponentToBrushConverter();
        }
    }
}
