/*
 * Shows the target when the bound SourceOrDestination has the same memory type as the converter
 * parameter, which defaults to File. Otherwise the target is collapsed. A value that does not
 * convert leaves the target untouched.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(Visibility), ParameterType = typeof(SourceOrDestination))]
    public class PresetsDestinationToVisibilityConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetsDestinationToVisibilityConverter _Instance = new PresetsDestinationToVisibilityConverter();
        }

        public static PresetsDestinationToVisibilityConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is not null-checked first. A conversion that succeeds but yields null
            // still reaches the comparison and gives Collapsed instead of DoNothing.
            if (value.TryConvertTo(out SourceOrDestination sourceOrDestinationToken))
            {
                if (!parameter.TryConvertTo(out SourceOrDestination parameterSourceOrDestinationToken) || parameterSourceOrDestinationToken == null)
                {
                    // Missing parameter example: a File value is Visible and a Preset value is
                    // Collapsed.
                    parameterSourceOrDestinationToken = new SourceOrDestination { MemorySlot = new FileMemorySlot { MemoryType = MemoryTypeEnum.File } };
                }

                return sourceOrDestinationToken != null && sourceOrDestinationToken.MemorySlot.MemoryType == parameterSourceOrDestinationToken.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Backward conversion always throws, so bindings must flow one way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a boolean value to a presets destination");
    }
}
