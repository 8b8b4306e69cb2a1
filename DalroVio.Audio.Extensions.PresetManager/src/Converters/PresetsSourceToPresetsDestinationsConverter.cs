/*
 * Feeds a destination list from the selected source. A non-null SourceOrDestination value becomes
 * the collection returned by its getAvailableDestinations. Backward conversion throws.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(IEnumerable<SourceOrDestination>))]
    public class PresetsSourceToPresetsDestinationsConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly PresetsSourceToPresetsDestinationsConverter _Instance = new PresetsSourceToPresetsDestinationsConverter();
        }

        public static PresetsSourceToPresetsDestinationsConverter Default => Instancer._Instance;

        /// <summary>
        /// For a null or unconvertible value the converter returns DoNothing, so the bound
        /// collection keeps its previous items.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && value.TryConvertTo(out SourceOrDestination sourceOrDestinationToken) && sourceOrDestinationToken != null ? sourceOrDestinationToken.getAvailableDestinations() : Binding.DoNothing;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException("Cannot convert back a collection of presets destinations to a presets source");
    }
}
