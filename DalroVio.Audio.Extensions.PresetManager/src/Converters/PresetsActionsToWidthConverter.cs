/*
 * Gives a width for a two-value multi-binding of presets actions and a source or destination. The
 * width is 60 when the actions are SingleSlotLocking and the slot is a Preset, and 0 in every
 * other case.
 */
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    public class PresetsActionsToWidthConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetsActionsToWidthConverter _Instance = new PresetsActionsToWidthConverter();
        }

        public static PresetsActionsToWidthConverter Default => Instancer._Instance;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // If either value fails to convert, the width binding keeps its current value through
            // DoNothing.
            if (value[0].TryConvertTo<PresetsActions>(out PresetsActions actions) &&
                value[1].TryConvertTo<SourceOrDestination>(out SourceOrDestination sourceOrDestinationToken))
            {
                // Example: SingleSlotLocking with a File slot gives 0d, and SingleSlotLocking with
                // a Preset slot gives 60d.
                return actions == PresetsActions.SingleSlotLocking && sourceOrDestinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset ? 60d : 0d;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a int value to a presets actions");
    }
}
