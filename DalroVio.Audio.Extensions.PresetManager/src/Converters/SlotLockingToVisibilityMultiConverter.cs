/*
 * Computes a bool, not a Visibility, from [0] presets actions, [1] a source or destination and [2]
 * a device family. It can be true only for a DSP4-based family that handles preset locking, with
 * an action other than NoAction and a Preset slot. With no family and unconvertible actions it
 * returns DoNothing.
 */
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    public class SlotLockingToVisibilityMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly SlotLockingToVisibilityMultiConverter _Instance = new SlotLockingToVisibilityMultiConverter();
        }

        public static SlotLockingToVisibilityMultiConverter Default => Instancer._Instance;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = Binding.DoNothing;
            bool isEnabled = false;

            IDeviceFamily deviceFamily = value[2] as IDeviceFamily;
            if (deviceFamily is not null)
            {
                // A family alone sets the result to HandlesPresetLocking. Convertible actions then
                // override it.
                result = isEnabled = deviceFamily.HandlesPresetLocking;
            }

            if (value[0].TryConvertTo(out PresetsActions actions))
            {
                if (value[1].TryConvertTo(out SourceOrDestination sourceOrDestinationToken) &&
                    sourceOrDestinationToken != null)
                {
                    // The flag defaults to false, so any non-DSP4 family, or no family, gives
                    // false once the actions convert.
                    bool presetActionsCorrect = false;

                    if (deviceFamily is not null && DeviceFamilyHelper.IsDsp4BasedDeviceFamily(deviceFamily))
                    {
                        presetActionsCorrect = actions != PresetsActions.NoAction;
                    }

                    // Example: a DSP4-based family that handles locking, with a non-NoAction
                    // action and a Preset slot, gives true. The same case with a File slot gives
                    // false.
                    isEnabled &= presetActionsCorrect && sourceOrDestinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset;
                }

                result = isEnabled;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a int value to a presets actions");
    }
}
