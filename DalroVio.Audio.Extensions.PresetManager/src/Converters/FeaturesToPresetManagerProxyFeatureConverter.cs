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
    /// <see cref="IValueConverter"/> that converts feature collection to preset manager proxy feature
    /// </summary>
    public class FeaturesToPresetManagerProxyFeatureConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="FeaturesToPresetManagerProxyFeatureConverter"/>
        /// </summary>
        public static FeaturesToPresetManagerProxyFeatureConverter Default { get { return Instancer._Instance; } }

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
            if (value is FeatureCollection featureCollection)
            {
                // Same lookup as the amplifier converter, but it starts from a bare feature
                // collection instead of the owning object.
                var feature=featureCollection.FirstOrDefault(f =>f is PresetManagerProxyFeature);
                    
                if (feature is PresetManagerProxyFeature target)
                    return target;
            }

            // Returned for non-collection values or collections without a proxy feature.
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
            // The reverse direction passes through any featureable value unchanged. It does not
            // undo the forward lookup.
            if (value is IFeatureable feature)
                return feature;

            return Binding.DoNothing;
        }

        static class Instancer
        {
            internal static readonly FeaturesToPresetManagerProxyFeatureConverter _Instance = new FeaturesToPresetManagerProxyFeatureConverter();
        }
    }
}
