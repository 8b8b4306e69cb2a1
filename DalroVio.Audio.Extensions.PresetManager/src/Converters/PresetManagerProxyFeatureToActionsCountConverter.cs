using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Entities.Features;
using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IValueConverter"/> that converts preset manager proxy feature to actions count
    /// </summary>
    public class PresetManagerProxyFeatureToActionsCountConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="PresetManagerProxyFeatureToActionsCountConverter"/>
        /// </summary>
        public static PresetManagerProxyFeatureToActionsCountConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Produces the number of actions in the first proxy feature's macro. This is the total
            // that a progress display can be set against.
            if (value is FeatureCollection featureCollection)
            {
                var feature=featureCollection.FirstOrDefault(f =>f is PresetManagerProxyFeature);
                    
                if (feature is PresetManagerProxyFeature proxyFeature)
                    return proxyFeature.Macro.Actions.Count;
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Always <see cref="Binding.DoNothing"/></returns>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Unlike the other converters, reverse conversion is silently ignored here instead of
            // throwing.
            return Binding.DoNothing;
        }

        static class Instancer
        {
            internal static readonly PresetManagerProxyFeatureToActionsCountConverter _Instance = new PresetManagerProxyFeatureToActionsCountConverter();
        }
    }
}
