/*
 * Binding converter that pulls the preset manager proxy feature out of an object exposing
 * features, and maps such a feature back to its Target. Either direction answers Binding.DoNothing
 * on a miss, which leaves the bound property unchanged.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class AmplifierToPresetManagerProxyFeatureConverter : IValueConverter
    {
        public static AmplifierToPresetManagerProxyFeatureConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Takes the first feature of type PresetManagerProxyFeature. A value that isn't
            // IFeatureable, or has no such feature, leaves the binding alone.
            return (value is IFeatureable a ? a.Features.FirstOrDefault((f) => f is PresetManagerProxyFeature) as PresetManagerProxyFeature : (null)) ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The object cast gives both branches of the conditional one type. A feature whose
            // Target is null yields null, not DoNothing.
            return value is PresetManagerProxyFeature a ? (object)a.Target : Binding.DoNothing;
        }

        private static class Instancer
        {
            internal static readonly AmplifierToPresetManagerProxyFeatureConverter _Instance = new AmplifierToPresetManagerProxyFeatureConverter();
        }
    }
}
