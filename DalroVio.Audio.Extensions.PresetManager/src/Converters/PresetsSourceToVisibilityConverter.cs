/*
 * Shows the target when the bound SourceOrDestination has the same memory type as the converter
 * parameter. A missing or unconvertible parameter counts as File. A null or unconvertible value
 * returns DoNothing, and backward conversion is not supported.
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
    public class PresetsSourceToVisibilityConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetsSourceToVisibilityConverter _Instance = new PresetsSourceToVisibilityConverter();
        }

        public static PresetsSourceToVisibilityConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.TryConvertTo(out SourceOrDestination sourceOrDestinationToken) && sourceOrDestinationToken != null)
            {
                if (!parameter.TryConvertTo(out SourceOrDestination parameterSourceOrDestinationToken) || parameterSourceOrDestinationToken == null)
                {
                    // Example with no parameter: a File source gives Visible and a Preset source
                    // gives Collapsed. With a Preset parameter those two results swap.
                    parameterSourceOrDestinationToken = new SourceOrDestination { MemorySlot = new FileMemorySlot { MemoryType = MemoryTypeEnum.File } };
                }

                return sourceOrDestinationToken.MemorySlot.MemoryType == parameterSourceOrDestinationToken.MemorySlot.MemoryType ? Visibility.Visible : Visibility.Collapsed;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a boolean value to a presets source");
    }
}
