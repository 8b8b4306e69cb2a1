using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IMultiValueConverter"/> that converts values to current macro index percentage
    /// </summary>
    public class CurrentActionIndexToPercentageMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="CurrentActionIndexToPercentageMultiConverter"/>
        /// </summary>
        public static CurrentActionIndexToPercentageMultiConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Index, total count and state are validated but not used in the result. They are
            // listed in the binding so that a change in any of them makes WPF call Convert again
            // and refresh the ratio. All four values must be present and convertible, and the
            // state must be a defined MacroState, or nothing is produced.
            if (values != null
                && values.Length > 3
                && values[0] is PresetManagerProxyFeature feature
                && values[1] != null
                && values[1].TryConvertTo(out int index)
                && values[2] != null
                && values[2].TryConvertTo(out int totalCount)
                && values[3] != null
                && values[3] is MacroState state && Enum.IsDefined(typeof(MacroState), state))
            {
                // The ratio comes entirely from the macro itself, not from index divided by total
                // count.
                return feature.Macro.GetCompletionRatio();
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
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        static class Instancer
        {
            internal static readonly CurrentActionIndexToPercentageMultiConverter _Instance = new CurrentActionIndexToPercentageMultiConverter();
        }
    }
}
