using System;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    /// <summary>
    /// Transform a value in  dBFs to the corresponding vertical dimension when the scale 0 dB is 
    /// represented as the furthest from the max height
    /// </summary>
    public class ValuesToDimensionMeterDbFsConverter : IMultiValueConverter
    {
        #region Properties

        public static ValuesToDimensionMeterDbFsConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IMultiValueConverter implementation

        /// <summary>
        /// Expects at least five values, in this order: max dB, min dB, base height, top offset and
        /// current dB. Any extras are ignored.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values == null || values.Length < 5)
            {
                return Binding.DoNothing;
            }

            double maxDbValue;
            double minDbValue;
            double heightBase;
            double topOffset;
            double currentDbValue;

            // Each value is parsed from its string form using the current culture, not the culture
            // passed to the binding. Numeric and string bindings are both accepted.
            if(!double.TryParse(values[0].ToString(), out maxDbValue)
                || !double.TryParse(values[1].ToString(), out minDbValue)
                || !double.TryParse(values[2].ToString(), out heightBase)
                || !double.TryParse(values[3].ToString(), out topOffset)
                || !double.TryParse(values[4].ToString(), out currentDbValue))
            {
                return Binding.DoNothing;
            }

            // The scale span is the sum of the magnitudes of both ends. For example, min -60 and
            // max 0 give 60 dB, and with a height of 300 that is 5 units per dB. The dimension is
            // measured from the minimum, so a current value of -30 gives 300 - 5 * 30 = 150, 0 dB
            // gives 0 and -60 gives 300.
            double totalDb = minDbValue < 0 ? -minDbValue : minDbValue;
            totalDb += maxDbValue < 0 ? -maxDbValue : maxDbValue;
            double perDbValue = heightBase / totalDb;
            return heightBase - perDbValue * (currentDbValue - minDbValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly ValuesToDimensionMeterDbFsConverter _Instance = new ValuesToDimensionMeterDbFsConverter();
        }
        #endregion
    }
}
