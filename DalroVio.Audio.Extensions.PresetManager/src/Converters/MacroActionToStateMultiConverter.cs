using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IMultiValueConverter"/> that converts source values to a macro action state
    /// </summary>
    public class MacroActionToStateMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="MacroActionToStateMultiConverter"/>
        /// </summary>
        public static MacroActionToStateMultiConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object? Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Index and state are required but not used. Binding them makes the state text refresh
            // whenever the macro advances or changes state.
            if (values != null
                && values.Length > 3
                && values[0] is PresetManagerProxyFeature feature
                && values[1] is MacroAction action
                && values[2] != null
                && values[2]!.TryConvertTo(out int index)
                && values[3] != null
                && values[3] is MacroState state && Enum.IsDefined(typeof(MacroState), state))
            {
                // The state is read from the macro for this specific action, not from the bound
                // index or state.
                return feature.Macro.GetActionState(action);
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Never return a value</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object?[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        static class Instancer
        {
            internal static readonly MacroActionToStateMultiConverter _Instance = new MacroActionToStateMultiConverter();
        }
    }
}
