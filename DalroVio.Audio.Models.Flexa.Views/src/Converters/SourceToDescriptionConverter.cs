/*
 * Builds a description for a signal source in the context of a signal processing line through the
 * shared converter helpers.
 */
using System;
using DalroVio.Audio.Models.Flexa.Helpers;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    using Helpers;

    public class SourceToDescriptionConverter : IMultiValueConverter
    {
        public static SourceToDescriptionConverter Default => Instancer._Instance;

        private SourceToDescriptionConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are required, source first and processing line second.
            if (values == null || values.Length != 2)
            {
                return Binding.DoNothing;
            }

            try
            {
                // Values of the wrong type reach the helper as null through the as casts.
                return ConverterHelpers.GetSourceDescription(values[0] as ISignalSource, values[1] as ISignalProcessingLine);
            }
            catch (Exception)
            {
            }

            // Any exception from the helper is swallowed, so a failure leaves the target unchanged
            // instead of surfacing.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly SourceToDescriptionConverter _Instance = new SourceToDescriptionConverter();
        }
    }
}
