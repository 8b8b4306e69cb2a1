using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// Конвертер  множественного значения., преобразует из IList логическое значение
    /// в текстовую метку.
    /// </summary>
    public class ImpVoltClipRSToOutModeLabelMultiConverter : IMultiValueConverter
    {
        /// <summary>  Gets the default.</summary>
        ///
        /// <value> The default.</value>
        public static ImpVoltClipRSToOutModeLabelMultiConverter Default =>
        Instancer._Instance;

        // Inherited via IMultiValueConverter
        /// <summary>  Convert values into label.</summary>
        ///
        /// <exception cref="Exception"> Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="values">        The values.</param>
        /// <param name="targetType">    Type of the target.</param>
        /// <param name="parameter">     The parameter.</param>
        /// <param name="culture">       The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Simple value converters don't support multi-values
            // out of the box, the multiple source values are wrapped and sent as a list.
            // It is expected that the array contains only three values, in this order:
            // 1. The channel.
            // 2. Impedance (enum).
            // 3. Voltage clip mode (enum).
            if (values == null || values.Length != 3)
                return Binding.DoNothing;

            // values[0] must be a channel whose Parent is the QuattroCanaliNonDSP device. Any
            // other type throws InvalidCastException, and the catch block rethrows it.
            try
            {
                //Get the parent device, the impedance and the voltage clip mode
                var ndsp = (QuattroCanaliNonDSP)((QuattroCanaliNonDSPChannel)values[0]).Parent;
                // Impedance is checked first, so in LoZ the voltage clip value is read but never
                // affects the label.
                var impedance = (ImpedanceLevel)values[1];
                // Any value other than Volts70 shows "100V".
                var voltageClipMode = (VoltageClipLevel)values[2];

                //If Impedance = LoZ
                if (impedance == ImpedanceLevel.LoZ)
                    //If 2Ω mode is enabled then Output = 2Ω else Output = LoZ
                    return ndsp.Mode2OhmEnableStatus.RemoteState == true ? "2Ω" : "LoZ";
                //Otherwise the output depends on the voltage clip mode
                return voltageClipMode == VoltageClipLevel.Volts70 ? "70V" : "100V";
            }
            catch (Exception)
            {
                // The device-wide 2Ω flag is read directly here and is not one of the bound
                // values. A change to it alone therefore does not refresh the label until a bound
                // value changes.
                throw;
            }
        }

        // Inherited via IMultiValueConverter
        /// <summary>  Convert instance back to label.</summary>
        ///
        /// <exception cref="NotSupportedException"> Thrown when a Not Supported error condition occurs.</exception>
        ///
        /// <param name="value">       The value.</param>
        /// <param name="targetTypes"> The target types.</param>
        /// <param name="parameter">   The parameter.</param>
        /// <param name="culture">     The culture.</param>
        ///
        /// <returns>  An object[].</returns>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The label is display-only, so the binding must be one-way.
            throw new NotSupportedException();
        }

        /// <summary>  An Instancer.</summary>
        ///
        /// <remarks>
        /// This class is required so the converter can be instanciated thread-safely through
        /// reference directly from XAML.
        /// </remarks>
        private static class Instancer
        {
            /// <summary>
            /// The CLR runs the type initializer once, so every XAML reference shares this single
            /// instance.
            /// </summary>
            internal static readonly ImpVoltClipRSToOutModeLabelMultiConverter _Instance =
                new ImpVoltClipRSToOutModeLabelMultiConverter();
        }
    }
}
