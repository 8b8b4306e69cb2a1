/*
 * Shows an element only when a source or destination has a memory slot of type MainPwdMemory, and
 * collapses it for every other memory type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility))]
    public class PresetsDestinationToPwdMgmtVisibilityConverter : IValueConverter
    {
        public static PresetsDestinationToPwdMgmtVisibilityConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, one that doesn't convert, or a conversion that yields null gives
            // Binding.DoNothing rather than a visibility.
            if (value != null && value.TryConvertTo(out SourceOrDestination presetsSource) && presetsSource != null)
            {
                // Collapsed removes the element from layout, so no space is reserved when the slot
                // has another type, such as PwdMemoryFile.
                return presetsSource.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
        }

        private static class Instancer
        {
            internal static readonly PresetsDestinationToPwdMgmtVisibilityConverter _Instance = new PresetsDestinationToPwdMgmtVisibilityConverter();
        }
    }
}
