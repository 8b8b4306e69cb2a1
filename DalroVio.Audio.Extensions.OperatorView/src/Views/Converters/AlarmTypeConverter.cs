/*
 * Maps an AlarmType value to a brush for WPF bindings. Two alarm states reuse shared resource
 * brushes, and the other three build a new SolidColorBrush from a hex color string on every call.
 * The mapping is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Common.Windows.Resources;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Converters
{
    public class AlarmTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed AlarmType; a null value or a value of another type fails
            // here before the switch runs.
            var ledStatus = (AlarmType)value;
            switch (ledStatus)
            {
                case AlarmType.NoAlarm:
                    return DalroVio.Audio.Common.Windows.Resources.Resources.BRUSH_LedGreenLight;
                case AlarmType.DisconnectOrAlarm:
                    return DalroVio.Audio.Common.Windows.Resources.Resources.BRUSH_LedRedLight;
                case AlarmType.Temperature:
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#E6DD29");
                case AlarmType.RemoteOff:
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#0000CC");
                case AlarmType.Virtual:
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#2D7DD2");
                default:
                    // Any value outside the five listed members throws, for example an integer
                    // cast to AlarmType that matches no case.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
