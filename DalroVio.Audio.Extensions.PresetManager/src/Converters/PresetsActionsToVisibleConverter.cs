/*
 * Computes a boolean for a three-value multi-binding: [0] the presets actions, [1] the source or
 * destination, [2] the device family. The Default instance returns the computed value, and the Not
 * instance returns its inverse. A device family alone sets the result to its HandlesPresetLocking
 * flag. Once the actions convert, the result narrows to the case where the family handles locking,
 * the actions suit the family and the slot is a Preset.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    public class PresetsActionsToVisibleConverter : IMultiValueConverter
    {
        private readonly bool m_negate;
        private static class Instancer
        {
            internal static readonly PresetsActionsToVisibleConverter _Instance = new PresetsActionsToVisibleConverter(false);
            internal static readonly PresetsActionsToVisibleConverter _Not = new PresetsActionsToVisibleConverter(true);
        }

        public static PresetsActionsToVisibleConverter Default => Instancer._Instance;
        public static PresetsActionsToVisibleConverter Not => Instancer._Not;

        private PresetsActionsToVisibleConverter(bool negate) => m_negate = negate;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = Binding.DoNothing;
            bool isEnabled = false;

            // A missing or non-family value[2] leaves isEnabled false. Any later bool result is
            // then false.
            IDeviceFamily deviceFamily = value[2] as IDeviceFamily;
            if (deviceFamily is not null)
            {
                result = isEnabled = deviceFamily.HandlesPresetLocking;
            }

            // When the actions do not convert, the result stays the family's HandlesPresetLocking,
            // or DoNothing if there is no family.
            if (value[0].TryConvertTo<PresetsActions>(out PresetsActions actions))
            {
                if (value[1].TryConvertTo<SourceOrDestination>(out SourceOrDestination sourceOrDestinationToken) &&
                    sourceOrDestinationToken != null)
                {
                    bool presetActionsCorrect = true;

                    if (deviceFamily is not null)
                    {
                        // A KModelFamily accepts only SingleSlotLocking. Any other family accepts
                        // every action except NoAction.
                        if (deviceFamily is KModelFamily)
                        {
                            presetActionsCorrect = actions == PresetsActions.SingleSlotLocking;
                        }
                        else
                        {
                            presetActionsCorrect = actions != PresetsActions.NoAction;
                        }
                    }

                    // Example: a non-K family with HandlesPresetLocking true, actions other than
                    // NoAction and a Preset slot gives true. The same inputs with a File slot give
                    // false.
                    isEnabled &= presetActionsCorrect && sourceOrDestinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset;
                }

                result = isEnabled;
            }

            // Negation touches only bool results, so DoNothing passes through unchanged.
            if (m_negate && result is bool boolResult)
            {
                result = !boolResult;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a int value to a presets actions");
    }
}
