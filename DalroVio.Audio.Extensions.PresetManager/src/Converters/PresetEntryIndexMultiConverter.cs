using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IMultiValueConverter"/> that converts presets list and presets entry to index of that entry within the list
    /// </summary>
    public class PresetEntryIndexMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="PresetEntryIndexMultiConverter"/>
        /// </summary>
        public static PresetEntryIndexMultiConverter Default { get { return Instancer._Instance; } }
        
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
            // Only the list and the entry are needed here, so two values are enough.
            if (values != null && 
                values.Length > 1 &&
                values[0].TryConvertTo(out IList<PresetEntry>? list) &&
                values[1].TryConvertTo(out PresetEntry? preset))
            {
                // The result is one-based for display: the first entry shows 1. An entry that is
                // not in the list shows 0.
                return list.IndexOf(preset) + 1;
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
            throw new NotSupportedException("Cannot convert back an integer value into a presets list and a preset entry");
        }

        static class Instancer
        {
            internal static readonly PresetEntryIndexMultiConverter _Instance = new PresetEntryIndexMultiConverter();
        }
    }
}
