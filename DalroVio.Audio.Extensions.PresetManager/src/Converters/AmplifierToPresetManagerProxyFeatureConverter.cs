using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Extensions.PresetManager.Localization;
using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IValueConverter"/> that converts amplifier to preset manager proxy feature
    /// </summary>
    public class AmplifierToPresetManagerProxyFeatureConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="AmplifierToPresetManagerProxyFeatureConverter"/>
        /// </summary>
        public static AmplifierToPresetManagerProxyFeatureConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Takes the first PresetManagerProxyFeature found among the features. Any further
            // features of that type are ignored.
            if (value is IFeatureable featureable)
            {
                var feature=featureable.Features.FirstOrDefault(f =>f is PresetManagerProxyFeature);
                    
                // The type test also turns a null result from FirstOrDefault into DoNothing below,
                // instead of a null value being handed to the target.
                if (feature is PresetManagerProxyFeature target)
                    return target;
            }

            // Reached for values that are not featureable, or that carry no proxy feature. The
            // binding target is left unchanged.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction hands back the feature's Target, so a two-way binding writes
            // the owning object, not the feature.
            if (value is PresetManagerProxyFeature feature)
                return feature.Target;

            return Binding.DoNothing;
        }

        static class Instancer
        {
            internal static readonly AmplifierToPresetManagerProxyFeatureConverter _Instance = new AmplifierToPresetManagerProxyFeatureConverter();
        }
    }
}
