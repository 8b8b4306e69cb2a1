/*
 * Multi-binding converter that reports the completion ratio of the preset manager proxy feature's
 * macro. It expects four bound values in order: the feature, an actual action index, a state
 * action index and a macro state. The ratio comes from the feature's macro alone; the other three
 * values only decide whether a result is produced at all.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class CurrentActionIndexToPercentageMultiConverter : IMultiValueConverter
    {
        public static CurrentActionIndexToPercentageMultiConverter Default
        {
            get 
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array or fewer than four values gives Binding.DoNothing, so the target keeps
            // its value.
            if(values != null && values.Length > 3)
            {
                PresetManagerProxyFeature feature = values[0] as PresetManagerProxyFeature;       

                if(feature != null)
                {
                    if(values[1] != null && values[1].TryConvertTo(out int actualActionIndex))
                    {
                        if(values[2] != null && values[2].TryConvertTo(out int stateActionIndex))
                        {
                            // Enum.IsDefined rejects a MacroState cast from a number that is not a
                            // member of the enum.
                            if (values[3] != null && values[3] is MacroState && Enum.IsDefined(typeof(MacroState), (MacroState)values[3]))
                            {
                                return feature.Macro.GetCompletionRatio();
                            }
                        }
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly CurrentActionIndexToPercentageMultiConverter _Instance = new CurrentActionIndexToPercentageMultiConverter();
        }
    }
}
