/*
 * Maps a SourceOrDestination to Visible when its memory slot is a Preset and to Collapsed
 * otherwise. A null or unconvertible value returns DoNothing. Backward conversion throws.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility))]
    public class PresetsDestinationToPwdMgmtVisibilityConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetsDestinationToPwdMgmtVisibilityConverter _Instance = new PresetsDestinationToPwdMgmtVisibilityConverter();
        }

        public static PresetsDestinationToPwdMgmtVisibilityConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.TryConvertTo(out SourceOrDestination sourceOrDestinationToken) && sourceOrDestinationToken != null)
            {
                // Only the Preset memory type shows the target. File and every other memory type
                // collapse it.
                return (sourceOrDestinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset) ? Visibility.Visible : Visibility.Collapsed;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
    }
}
