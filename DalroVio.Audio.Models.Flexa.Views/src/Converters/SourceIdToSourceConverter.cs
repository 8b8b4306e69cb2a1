/*
 * Maps a source ID to the matching signal source from a list given as the converter parameter, and
 * maps a selected source back to its ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SourceIdToSourceConverter : IValueConverter
    {
        public static SourceIdToSourceConverter Default => Instancer._Instance;

        private SourceIdToSourceConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int number)
            {
                if (parameter is IEnumerable<ISignalSource> sources)
                {
                    // Returns the first source with that absolute ID, or null when none matches. A
                    // non-int value, or a parameter that is not a source sequence, gives
                    // Binding.DoNothing.
                    return sources.FirstOrDefault(x => x.AbsoluteId == number);
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var signalSource = value as ISignalSource;
            // A null or non-source selection converts back to -1.
            return signalSource != null ? signalSource.AbsoluteId : -1;
        }

        private static class Instancer
        {
            internal static readonly SourceIdToSourceConverter _Instance = new SourceIdToSourceConverter();
        }
    }
}
