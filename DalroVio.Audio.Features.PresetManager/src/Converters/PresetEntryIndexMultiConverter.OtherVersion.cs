/*
 * Turns a presets list and one of its entries into that entry's one-based position for display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Models.Adau.DCell;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class PresetEntryIndexMultiConverter : IMultiValueConverter
    {
        public static PresetEntryIndexMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least two values and ignores any beyond them. A value that does not convert
            // to its expected type gives Binding.DoNothing.
            if (values != null && values.Length > 1 && values[0].TryConvertTo(out IList<PresetEntry> presetsList) && values[1].TryConvertTo(out PresetEntry presetEntry))
            {
                // Example: the third entry, index 2, shows as 3. An entry not in the list has
                // IndexOf -1 and so shows as 0.
                return presetsList.IndexOf(presetEntry) + 1;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back an integer value into a presets list and a preset entry");
        }

        private static class Instancer
        {
            internal static readonly PresetEntryIndexMultiConverter _Instance = new PresetEntryIndexMultiConverter();
        }
    }
}
