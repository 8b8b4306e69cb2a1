/*
 * Maps a source and destination pair to a TimeSpan chosen by the memory types of their slots. The
 * first two bound values must both be SourceOrDestination. The lookup is a nested conditional over
 * MainPwdMemory, PwdMemoryFile and any other type. When both sides share a memory type, no
 * TimeSpan is produced and the binding keeps its value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Entities;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class SourceAndDestinationToTimeSpanMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Default always returns the same shared instance, because it reads a static readonly
        /// field.
        /// </summary>
        public static SourceAndDestinationToTimeSpanMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The is checks reject null as well as other types, so a null entry gives
            // Binding.DoNothing. Values beyond the second are ignored.
            if (values != null && values.Length >= 2 && values[0] is SourceOrDestination && values[1] is SourceOrDestination)
            {
                // These casts cannot fail, because the is checks above have already matched both
                // types.
                SourceOrDestination source = (SourceOrDestination)values[0];
                SourceOrDestination destination = (SourceOrDestination)values[1];

                // Equal memory types skip the lookup and fall through to Binding.DoNothing.
                if(source.MemorySlot.MemoryType != destination.MemorySlot.MemoryType)
                {
                    // Read the conditional as a table by source, then by destination. From
                    // PwdMemoryFile: to MainPwdMemory gives 30 minutes, to any other type 1.5
                    // hours. From MainPwdMemory: to PwdMemoryFile gives 25 minutes, to any other
                    // type 2.25 hours. From any other type: to MainPwdMemory gives 2.25 hours, to
                    // PwdMemoryFile 1 hour, and to a different other type 3 hours. Example: a
                    // MainPwdMemory source with a PwdMemoryFile destination takes the second
                    // branch and returns 25 minutes.
                    return source.MemorySlot.MemoryType == MemoryTypeEnum.PwdMemoryFile ? 
                                                                                        destination.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ? 
                                                                                                                                                     TimeSpan.FromMinutes(30) : 
                                                                                                                                                     destination.MemorySlot.MemoryType == MemoryTypeEnum.PwdMemoryFile ?
                                                                                                                                                                                                                   throw new InvalidOperationException() : 
                                                                                                                                                                                                                   TimeSpan.FromHours(1.5) :
                                                                                                                                                     source.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ?
                                                                                                                                                                                                                   destination.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ? 
                                                                                                                                                                                                                                                                                  throw new InvalidOperationException() : 
                                                                                                                                                                                                                                                                                  destination.MemorySlot.MemoryType == MemoryTypeEnum.PwdMemoryFile ? 
                                                                                                                                                                                                                                                                                                                                                    TimeSpan.FromMinutes(25) : 
                                                                                                                                                                                                                                                                                                                                                    TimeSpan.FromHours(2.25) :
                                                                                                                                                                                                                   destination.MemorySlot.MemoryType == MemoryTypeEnum.MainPwdMemory ? 
                                                                                                                                                                                                                                                                                  TimeSpan.FromHours(2.25) : 
                                                                                                                                                                                                                                                                                  destination.MemorySlot.MemoryType == MemoryTypeEnum.PwdMemoryFile ? TimeSpan.FromHours(1) : TimeSpan.FromHours(3); 
                }
            }

            // Also reached when fewer than two values arrive or either of them is not a
            // SourceOrDestination.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A TimeSpan cannot identify the pair it came from, so reverse conversion throws
            // NotSupportedException.
            throw new NotSupportedException("Cannot perform backward conversion between a time span and a presets source/destination couple");
        }

        /// <summary>
        /// Holds the single instance returned by Default, so every binding that uses Default shares
        /// one converter object.
        /// </summary>
        private static class Instancer
        {
            internal static readonly SourceAndDestinationToTimeSpanMultiConverter _Instance = new SourceAndDestinationToTimeSpanMultiConverter();
        }
    }
}
