/*
 * Finds the preset manager proxy feature inside a feature collection for binding. The reverse
 * direction does not rebuild a collection; it passes an IFeatureable value through as it is.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class FeaturesToPresetManagerProxyFeatureConverter : IValueConverter
    {
        public static FeaturesToPresetManagerProxyFeatureConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that isn't a FeatureCollection, or a collection with no feature of that
            // type, gives Binding.DoNothing so the target keeps its value.
            return (value is FeatureCollection a ? (a.FirstOrDefault((f) => f is PresetManagerProxyFeature) as PresetManagerProxyFeature) : (null)) ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is IFeatureable a ? a : (null)) ?? Binding.DoNothing;
        }

        private static class Instancer
        {
            internal static readonly FeaturesToPresetManagerProxyFeatureConverter _Instance = new FeaturesToPresetManagerProxyFeatureConverter();
        }
    }
}
