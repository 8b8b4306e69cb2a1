/*
 * Supplies the destinations that a chosen presets source reports as available, for binding to a
 * list or selection control.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.CustomModels;
using DalroVio.Audio.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    [ValueConversion(typeof(SourceOrDestination), typeof(System.Collections.Generic.IEnumerable<SourceOrDestination>))]
    public class PresetsSourceToPresetsDestinationsConverter : IValueConverter
    {
        public static PresetsSourceToPresetsDestinationsConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, a failed conversion or a null result leaves the target unchanged.
            if (value != null && value.TryConvertTo(out SourceOrDestination presetsSource) && presetsSource != null)
            {
                // The result is whatever getAvailableDestinations returns for this source; the
                // attribute declares it as an IEnumerable of SourceOrDestination.
                return presetsSource.getAvailableDestinations();
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A destination list cannot identify its source, so the reverse direction always
            // throws.
            throw new NotSupportedException("Cannot convert back a collection of presets destinations to a presets source");
        }

        private static class Instancer
        {
            internal static readonly PresetsSourceToPresetsDestinationsConverter _Instance= new PresetsSourceToPresetsDestinationsConverter();
        }
    }
}
