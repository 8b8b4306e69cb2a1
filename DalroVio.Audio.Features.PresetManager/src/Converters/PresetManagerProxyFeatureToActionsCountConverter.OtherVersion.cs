/*
 * Reports how many actions the macro of the preset manager proxy feature holds, looking the
 * feature up in a feature collection.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class PresetManagerProxyFeatureToActionsCountConverter : IValueConverter
    {
        public static PresetManagerProxyFeatureToActionsCountConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a collection, or without such a feature, the null-conditional chain yields
            // null and falls back to Binding.DoNothing. Otherwise the count is returned as a boxed
            // int.
            return (value is FeatureCollection a ? (a.FirstOrDefault((f) => f is PresetManagerProxyFeature) as PresetManagerProxyFeature) : (null))?.Macro.Actions.Count ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A reverse binding is ignored instead of throwing.
            return Binding.DoNothing;
        }

        private static class Instancer
        {
            internal static readonly PresetManagerProxyFeatureToActionsCountConverter _Instance = new PresetManagerProxyFeatureToActionsCountConverter();
        }
    }
}
