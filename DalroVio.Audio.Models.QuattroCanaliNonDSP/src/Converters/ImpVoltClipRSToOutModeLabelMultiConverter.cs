/*
 * Builds the output-mode label for one amplifier channel from three multi-binding values: the
 * channel, its impedance level and its voltage clip level. Low impedance yields "2Ω" or "LoZ",
 * depending on the remote state of the parent device's two-ohm mode. Any other impedance yields
 * "70V" for the V70 clip level and "100V" otherwise. The channel is only used to reach its parent
 * device, so the label depends on a device-level flag as well as on the two per-channel values.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Converters
{
    public class ImpVoltClipRSToOutModeLabelMultiConverter : IMultiValueConverter
    {
        public static ImpVoltClipRSToOutModeLabelMultiConverter Default { get { return Instancer._Instance; } }

        #region IMultiValueConverter Implementation

        /// <param name="values">An array of input values. Requires values[0]=QuattroCanaliNonDSPChannel values[1]=Common.QuattroCanaliNonDSP.ImpedanceLevel values[2]=Common.QuattroCanaliNonDSP.VoltageClipLevel.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Validate input values
            if (values == null || values.Length != 3)
            {
                // Fewer or more than three values leave the target untouched.
                return Binding.DoNothing;
            }

            try
            {
                // Retrieve input values
                QuattroCanaliNonDSP quattroCanaliNonDSP = (QuattroCanaliNonDSP)((QuattroCanaliNonDSPChannel)values[0]).Parent;
                Common.QuattroCanaliNonDSP.ImpedanceLevel impedance = (Common.QuattroCanaliNonDSP.ImpedanceLevel)values[1];
                Common.QuattroCanaliNonDSP.VoltageClipLevel voltageClip = (Common.QuattroCanaliNonDSP.VoltageClipLevel)values[2];

                if (impedance == Common.QuattroCanaliNonDSP.ImpedanceLevel.LowImpedance)
                {
                    // For example, LowImpedance gives "2Ω" when the two-ohm mode's RemoteState is
                    // true and "LoZ" when it is false; the clip level is ignored on this path.
                    return quattroCanaliNonDSP.Mode2OhmEnableStatus.RemoteState ? "2Ω" : "LoZ";
                }
                else
                {
                    // Only V70 is singled out, so every other clip level reads "100V".
                    return voltageClip == Common.QuattroCanaliNonDSP.VoltageClipLevel.V70 ? "70V" : "100V";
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
            internal readonly static ImpVoltClipRSToOutModeLabelMultiConverter _Instance = new ImpVoltClipRSToOutModeLabelMultiConverter();
        }

        #endregion
    }
}
