/*
 * Decides whether a channel-related element is Visible or Hidden, based on the amplifier's input
 * routing mode, the selected channel source and the amplifier itself. The binding parameter names
 * the element: "1", "2", "1to2", "2to1" or "monomix". Three bound values mean mode, AES3 source
 * and amplifier. Four mean mode, KDSP source, AES3 source and amplifier. One shared instance is
 * exposed through Default, and conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Models.KSeries.Converters
{
    public class ChannelSourceToVisibilityMultiConverter : IMultiValueConverter
    {
        public static ChannelSourceToVisibilityMultiConverter Default { get { return Instancer._Instance; } }

        private ChannelSourceToVisibilityMultiConverter()
        {
        }

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Incomplete bindings or a missing parameter show the element rather than hide it, so
            // nothing disappears while values are still arriving.
            if (values == null ||
                values.Length < 3 ||
                values[0] == null ||
                values[1] == null ||
                values[2] == null ||
                (values.Length == 4 && values[3] == null) ||
                parameter == null)
                return Visibility.Visible;

            var ampInputRoutingMode = (InputRoutingMode)values[0];
            // Set only in the four-value form; in the three-value form it stays null, so every
            // comparison against a ChannelSource value below is false.
            ChannelSource? kdspChannelSource = null;
            AES3ChannelSource kaesopChannelSource;
            KAmplifier ampliifer;
            if (values.Length == 4)
            {
                if (values[1] != null)
                {
                    kdspChannelSource = (ChannelSource)values[1];
                }
                kaesopChannelSource = (AES3ChannelSource)values[2];
                ampliifer = (KAmplifier)values[3];
            }
            else
            {
                kaesopChannelSource = (AES3ChannelSource)values[1];
                ampliifer = (KAmplifier)values[2];
            }

            var param = (string)parameter;
            var hasKDSP = ampliifer.HasKDSP;
            // An odd integer value of the mode marks a KDSP variant; for example, a mode with
            // value 3 counts as KDSP and one with value 2 does not.
            var isKDSPmode = (((int)ampInputRoutingMode) % 2 != 0);

            if (isKDSPmode)
            {
                // Throws instead of choosing a visibility, so a KDSP mode bound to an amplifier
                // without KDSP surfaces as a binding exception.
                if (!hasKDSP)
                    throw new InvalidOperationException("KDSP should never be active if no KDSP is present");

                // Example: parameter "1to2" with source AES3_Channel1 gives Visible; "1" with
                // AES3_StreamChannel gives Visible; "1to2" with AES3_StreamChannel falls through
                // to Hidden.
                if ((param.Equals("1") || param.Equals("1to2")) && kdspChannelSource == ChannelSource.AES3_Channel1 ||
                    (param.Equals("2") || param.Equals("2to1")) && kdspChannelSource == ChannelSource.AES3_Channel2 ||
                    (param.Equals("1") || param.Equals("2")) && kdspChannelSource == ChannelSource.AES3_StreamChannel ||
                    param.Equals("monomix") && kdspChannelSource == ChannelSource.AES3_MonoMix)
                    return Visibility.Visible;
                // Hidden rather than Collapsed, so the element keeps its layout space.
                return Visibility.Hidden;
            }

            // On the first analog input, only the cross-routing and monomix elements are hidden,
            // whatever the channel sources hold.
            if (ampInputRoutingMode == InputRoutingMode.Analog_Input1)
                return (param.Equals("1to2") || param.Equals("2to1") || param.Equals("monomix")) ? Visibility.Hidden : Visibility.Visible;

            // Only analog2 should be able to enter KDSP mode
            if (ampInputRoutingMode == InputRoutingMode.Analog_Input2 && hasKDSP)
            {
                // Uses the same table as the KDSP modes, but keyed on the KDSP source while the
                // second analog input is selected on a KDSP amplifier.
                if ((param.Equals("1") || param.Equals("1to2")) && kdspChannelSource == ChannelSource.AES3_Channel1 ||
                    (param.Equals("2") || param.Equals("2to1")) && kdspChannelSource == ChannelSource.AES3_Channel2 ||
                    (param.Equals("1") || param.Equals("2")) && kdspChannelSource == ChannelSource.AES3_StreamChannel ||
                    param.Equals("monomix") && kdspChannelSource == ChannelSource.AES3_MonoMix)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
            
            // All remaining modes use the AES3 source. This table has no monomix row, so "monomix"
            // always ends Hidden here.
            if ((param.Equals("1") || param.Equals("1to2")) && kaesopChannelSource == AES3ChannelSource.Channel1 ||
                (param.Equals("2") || param.Equals("2to1")) && kaesopChannelSource == AES3ChannelSource.Channel2 ||
                (param.Equals("1") || param.Equals("2")) && kaesopChannelSource == AES3ChannelSource.StreamChannel)
                return Visibility.Visible;

            return Visibility.Hidden;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion

        /// <summary>
        /// Holds the single instance; the private constructor keeps other code from creating more.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ChannelSourceToVisibilityMultiConverter _Instance = new ChannelSourceToVisibilityMultiConverter();
        }
    }
}
