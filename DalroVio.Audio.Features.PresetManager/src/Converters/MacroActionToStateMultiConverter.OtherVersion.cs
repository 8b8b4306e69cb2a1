/*
 * Multi-binding converter that gives the state of one macro action in the preset manager proxy
 * feature's macro. Four bound values arrive in order: the feature, the action, an action index and
 * a macro state. Only the feature and the action shape the result; the index and the state must be
 * present and valid for any result to appear.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Extensions;
using DalroVio.Macroing;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class MacroActionToStateMultiConverter : IMultiValueConverter
    {
        public static MacroActionToStateMultiConverter Default
        {
            get 
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(values != null && values.Length > 3)
            {
                PresetManagerProxyFeature feature = values[0] as PresetManagerProxyFeature;
                MacroAction macroAction = values[1] as MacroAction;

                // A missing feature or action, or a second value that is not a MacroAction, ends
                // in Binding.DoNothing.
                if(feature != null && macroAction != null)
                {
                    if(values[2] != null && values[2].TryConvertTo(out int actionIndex))
                    {
                        // The MacroState must be a defined member; a number cast to the enum
                        // outside its members fails Enum.IsDefined.
                        if(values[3] != null && values[3] is MacroState && Enum.IsDefined(typeof(MacroState), (MacroState)values[3]))
                        {
                            return feature.Macro.GetActionState(macroAction);
                        }
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly MacroActionToStateMultiConverter _Instance = new MacroActionToStateMultiConverter();
        }
    }
}
