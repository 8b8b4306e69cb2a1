/*
 * Turns a value's text into a combo box label followed by the decibels-per-octave unit.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SourcePassToComboBoxTextConverter : IValueConverter
    {
        public static SourcePassToComboBoxTextConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }

            // Leading underscores are stripped, so a value whose text is "_12" shows as "12"
            // followed by the unit; a null value leaves the target unchanged.
            return value.ToString().TrimStart('_') + UnitMeasure.DecibelPerOctave;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            internal static readonly SourcePassToComboBoxTextConverter _Instance = new SourcePassToComboBoxTextConverter();
        }
    }
}
