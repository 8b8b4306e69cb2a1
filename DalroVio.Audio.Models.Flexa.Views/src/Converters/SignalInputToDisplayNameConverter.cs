/*
 * Produces the display name of a signal input or signal processing line through the shared
 * converter helpers. An optional string parameter supplies the display format.
 */
using System;
using DalroVio.Audio.Models.Flexa.Helpers;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    using DalroVio.Audio.Common.Interfaces;
    using Helpers;

    public class SignalInputToDisplayNameConverter : IValueConverter
    {
        public static SignalInputToDisplayNameConverter Default => Instancer._Instance;

        private SignalInputToDisplayNameConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var displayFormat = parameter as String;
            // A null parameter is allowed and passes a null format to the helper; any non-string
            // parameter throws instead of returning Binding.DoNothing.
            if (parameter != null && (displayFormat == null))
            {
                throw new Exception("SignalInputToDisplayNameConverter: Parameter must be a string");
            }

            // Signal inputs are checked first, so an object implementing both interfaces is named
            // through the signal input overload.
            var signalInput = value as ISignalInput;
            if (signalInput != null)
                return ConverterHelpers.GetDisplayName(signalInput, displayFormat);

            var signalProcessingLine = value as ISignalProcessingLine;
            if (signalProcessingLine != null)
                return ConverterHelpers.GetDisplayName(signalProcessingLine, displayFormat);

            // Any other value, null included, leaves the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly SignalInputToDisplayNameConverter _Instance = new SignalInputToDisplayNameConverter();
        }
    }
}
