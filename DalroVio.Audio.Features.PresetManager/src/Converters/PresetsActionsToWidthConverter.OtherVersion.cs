/*
 * Gives a width of 60 when the action is SaveCurrentToSlots and the source or destination slot is
 * MainPwdMemory, and 0 otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class PresetsActionsToWidthConverter : IMultiValueConverter
    {
        public static PresetsActionsToWidthConverter Default
        {
            get 
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // The first value must convert to PresetsActions and the second to
            // SourceOrDestination. If either conversion fails, the target keeps its width.
            if (value[0].TryConvertTo(out PresetsActions presetsActions) && value[1].TryConvertTo(out SourceOrDestination sourceOrDestination))
            {
                // Example: SaveCurrentToSlots with a MainPwdMemory slot gives 60.0, while the same
                // action with a PwdMemoryFile slot gives 0.0. Both results are doubles, as width
                // properties expect.
                return presetsActions == PresetsActions.SaveCurrentToSlots && sourceOrDestination.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ? 60.0d : 0.0d;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a int value to a presets actions");
        }

        private static class Instancer
        {
            internal static readonly PresetsActionsToWidthConverter _Instance = new PresetsActionsToWidthConverter();
        }
    }
}
