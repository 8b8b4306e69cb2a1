/*
 * Turns a bound value into combo box text by taking its string form, dropping leading underscores
 * and appending the decibel-per-octave unit text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class SourcePassToComboBoxTextConverter : IValueConverter
    {
        #region Singleton

        public static SourcePassToComboBoxTextConverter Default => Instancer._Instance;

        public SourcePassToComboBoxTextConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SourcePassToComboBoxTextConverter _Instance = new SourcePassToComboBoxTextConverter();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            // Enum member names cannot start with a digit, so a member named _24 would display as
            // 24 followed by the unit; every leading underscore is removed, not just the first.
            var v = value.ToString().TrimStart('_');

            return v + UnitMeasure.DecibelPerOctave;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
