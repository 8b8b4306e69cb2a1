/*
 * Picks a brush for a bool alarm status from a Brush array passed as the converter parameter. Any
 * other input yields red. Converting back throws.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Audio.Common.Converters
{
    [ValueConversion(typeof(bool), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class AlarmStatusToBrushConverter : IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly AlarmStatusToBrushConverter _Instance = new AlarmStatusToBrushConverter();
        }

        public static AlarmStatusToBrushConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Check argument.
            if (value is bool)
            {
                bool status = (bool)value;
                Brush[] brushes = parameter as Brush[];

                if (brushes != null)
                {
                    // False selects brushes[0] and true selects brushes[1]. A one-element array
                    // therefore throws when the status is true.
                    int index = status ? 1 : 0;
                    return brushes[index];
                }
            }

            // Reached when the value is not a bool or the parameter is not a Brush[].
            return Brushes.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }
        #endregion
    }
}
