/*
 * Decides visibility from two values: [0] a SourceOrDestination and [1] a device family. The
 * target is Visible only when the slot is a Preset and, if a family is given, the family supports
 * single preset locking. A parameter of true inverts the outcome. A Visibility is always returned,
 * never DoNothing.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    public class SinglePresetLockingVisibilityMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly SinglePresetLockingVisibilityMultiConverter _Instance = new SinglePresetLockingVisibilityMultiConverter();
        }

        public static SinglePresetLockingVisibilityMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool presetsSlotIsSupported = false;

            // The flag starts false, so a null or unconvertible values[0] ends as Collapsed unless
            // the result is inverted.
            if (values[0] != null && values[0].TryConvertTo(out SourceOrDestination sourceOrDestinationToken) && sourceOrDestinationToken != null)
            {
                presetsSlotIsSupported = sourceOrDestinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset;
            }

            // Without a device family, no family restriction is applied and the Preset check alone
            // decides.
            if (values[1] is IDeviceFamily deviceFamily)
            {
                presetsSlotIsSupported &= deviceFamily.HandlesSinglePresetLocking;
            }

            // The parameter is read through ToString, so a bool true or the text "True" inverts
            // the result. Any other value, or none, leaves it unchanged.
            if ((parameter is not null && bool.TryParse(parameter.ToString(), out bool boolVal)) && boolVal == true)
            {
                presetsSlotIsSupported = !presetsSlotIsSupported;
            }
            
            return presetsSlotIsSupported ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot perform backward conversion from visibility to original values");
    }
}
