/*
 * Turns a high-pass filter enable flag and a cut-off frequency from a multi-binding into a short
 * display label. The flag is checked first: when it parses as false the label is "OFF" whatever
 * the frequency. Otherwise the frequency picks "35Hz" or "70Hz", and every other value, including
 * Off, falls back to "OFF". Converting back is not supported, and one shared instance is exposed
 * through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Converters
{
    /// <summary>
    /// Note: values array order is:
    ///     HPFEnable
    ///     HPFCutOffFrequency
    /// </summary>
    public class HPFEnableCutOffFrequencyToHighPassLabelMultiConverter : IMultiValueConverter
    {
        public static HPFEnableCutOffFrequencyToHighPassLabelMultiConverter Default { get { return Instancer._Instance; } }

        #region IMultiValueConverter Implementation

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Validate input values
            if (values == null || values.Length != 2)
            {
                // A null array, or one without exactly two items, leaves the target unchanged
                // instead of producing a label.
                return Binding.DoNothing;
            }

            try
            {
                // Retrieve input values
                Boolean enable;
                // The flag is read through its string form, so a bool true or the string "True"
                // both parse. Anything that does not parse, such as "1", leaves the target as it
                // is.
                if (!Boolean.TryParse(values[0].ToString(), out enable))
                    return Binding.DoNothing;
                // This cast runs before the flag is checked, so a second value of the wrong type
                // throws even when the filter is disabled.
                Common.QuattroCanaliNonDSP.CutOffFrequency cutOffFrequency = (Common.QuattroCanaliNonDSP.CutOffFrequency)values[1];

                if (!enable)
                {
                    return "OFF";
                }

                switch (cutOffFrequency)
                {
                    case Common.QuattroCanaliNonDSP.CutOffFrequency.Hz35:
                        return "35Hz";
                    case Common.QuattroCanaliNonDSP.CutOffFrequency.Hz70:
                        return "70Hz";
                    // Off and any enum value without its own case share the fallback label.
                    case Common.QuattroCanaliNonDSP.CutOffFrequency.Off:
                    default:
                        return "OFF";
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Singleton implementation

        private static class Instancer
        {
            internal static readonly HPFEnableCutOffFrequencyToHighPassLabelMultiConverter _Instance = new HPFEnableCutOffFrequencyToHighPassLabelMultiConverter();
        }

        #endregion
    }

}
