/*
 * Estimates the time to transfer presets from the source memory type to the destination memory
 * type. It reads a two-value multi-binding and returns a TimeSpan. Pairs with the same memory
 * type, or values that are not both SourceOrDestination, return DoNothing. Each source type picks
 * its row and the destination type picks the estimate. Memory types other than File and Preset
 * share the fallback entries.
 */
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    public class SourceAndDestinationToTimeSpanMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly SourceAndDestinationToTimeSpanMultiConverter _Instance = new SourceAndDestinationToTimeSpanMultiConverter();
        }
        public static SourceAndDestinationToTimeSpanMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null entries fail the type test, so a binding with any missing value leaves the
            // target unchanged. Fewer than two values does the same.
            if (values != null && values.Length >= 2 && values[0] is SourceOrDestination && values[1] is SourceOrDestination)
            {
                SourceOrDestination sourceToken = (SourceOrDestination)values[0];
                SourceOrDestination destinationToken = (SourceOrDestination)values[1];

                // Equal source and destination types skip the table and fall through to DoNothing.
                if (sourceToken.MemorySlot.MemoryType != destinationToken.MemorySlot.MemoryType)
                {
                    TimeSpan estimate;
                    // From File, the estimate is 30 minutes to Preset and 1.5 hours to any type
                    // other than File or Preset.
                    if (sourceToken.MemorySlot.MemoryType == MemoryTypeEnum.File)
                    {
                        if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset)
                        {
                            estimate = TimeSpan.FromMinutes(30);
                        }
                        else if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.File)
                        {
                            throw new InvalidOperationException();
                        }
                        else
                        {
                            estimate = TimeSpan.FromHours(1.5);
                        }
                    }
                    else if (sourceToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset)
                    {
                        if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset)
                        {
                            throw new InvalidOperationException();
                        }
                        else if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.File)
                        {
                            estimate = TimeSpan.FromMinutes(25);
                        }
                        else
                        {
                            estimate = TimeSpan.FromHours(2.25);
                        }
                    }
                    else
                    {
                        if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.Preset)
                        {
                            estimate = TimeSpan.FromHours(2.25);
                        }
                        else if (destinationToken.MemorySlot.MemoryType == MemoryTypeEnum.File)
                        {
                            estimate = TimeSpan.FromHours(1);
                        }
                        else
                        {
                            estimate = TimeSpan.FromHours(3);
                        }
                    }
                    // Example: a Preset source with a File destination differs in type, takes the
                    // Preset row and returns 00:25:00.
                    return estimate;
                }
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot perform backward conversion between a time span and a presets source/destination couple");
    }
}
