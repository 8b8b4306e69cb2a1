/*
 * Decides whether a lock indicator for a preset entry shows. Four bound values arrive in order:
 * the presets list, the entry, the amplifier channel count and the device family. The indicator
 * shows only when the entry's one-based position fits within the channel count and the family does
 * not handle single preset locking itself.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class LockStatusToVisibilityConverter : IMultiValueConverter
    {
        public static LockStatusToVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length > 3 && values[0].TryConvertTo(out IList<PresetEntry> presetsList) && values[1].TryConvertTo(out PresetEntry presetEntry) && values[2].TryConvertTo(out int amplifierChannelCount) && values[3].TryConvertTo(out IDeviceFamily deviceFamily))
            {
                // Example: an entry at index 2 with 4 channels gives 3 <= 4, so Visible unless the
                // family handles the locking. An entry missing from the list has IndexOf -1 and so
                // position 0. Hidden still reserves the element's layout space.
                return presetsList.IndexOf(presetEntry) + 1 <= amplifierChannelCount && !deviceFamily.HandlesSinglePresetLocking? Visibility.Visible : Visibility.Hidden;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets entry");
        }

        private static class Instancer
        {
            internal static readonly LockStatusToVisibilityConverter _Instance = new LockStatusToVisibilityConverter();
        }
    }
}
