/*
 * Merges the amplifier's InputRouting, an optional KDSP wrapper flag, the AES3 input selection and
 * the amplifier's capabilities into one InputRoutingMode, and splits a chosen mode back into those
 * parts. Three bound values mean routing, AES3 routing and amplifier; four insert the KDSP flag at
 * index 1. Both directions depend on the declaration order of InputRoutingMode and on odd values
 * marking the KDSP variants. ConvertBack returns Binding.DoNothing for the amplifier slot and for
 * slots it does not set, so those sources are left untouched.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Models.KDSPSeries;

namespace DalroVio.Audio.Models.KSeries.Converters
{
    public class InputRoutingModeMultiConverter : IMultiValueConverter
    {
        public static InputRoutingModeMultiConverter Default { get { return Instancer._Instance; } }

        private InputRoutingModeMultiConverter()
        {
        }

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or DependencyProperty.UnsetValue entry means the binding is not resolved yet;
            // returning null leaves the target without a mode.
            if (values == null || values.Length < 3 || values.Any((x) => (x == null || x == DependencyProperty.UnsetValue)))
                return null;

            InputRouting inputRouting;
            bool kdspWrapper;
            AES3InputRouting ampAES3IR;
            bool hasKDSP, hasKAESOP;

            // A failed cast on any value is caught, and the mode falls back to Analog_Input1
            // instead of the exception propagating.
            try
            {
                inputRouting = (InputRouting)values[0];

                if (values.Length == 4)
                {
                    if (values[3] == null)
                        return null;

                    kdspWrapper = (bool)values[1];
                    ampAES3IR = (AES3InputRouting)values[2];
                    KAmplifier amp = (KAmplifier)values[3];
                    hasKDSP = amp.HasKDSP;
                    hasKAESOP = amp.HasKAESOP;
                }
                else
                {
                    // The three-value form has no wrapper flag, so only the non-KDSP modes can
                    // result from it.
                    kdspWrapper = false;
                    ampAES3IR = (AES3InputRouting)values[1];
                    KAmplifier amp = (KAmplifier)values[2];
                    hasKDSP = amp.HasKDSP;
                    hasKAESOP = amp.HasKAESOP;
                }
            }
            catch
            {
                // Cast exception caught. Returning "Analog_Input1"
                return InputRoutingMode.Analog_Input1;
            }

            // Analog routing ignores the AES3 selection; only the wrapper flag decides between
            // Analog_Input1 and Analog_KDSP1.
            if (inputRouting == InputRouting.Analog)
            {
                if (kdspWrapper)
                    return InputRoutingMode.Analog_KDSP1;
                
                return InputRoutingMode.Analog_Input1;
            }

            // AES3_Analog is read as the second analog input only on an amplifier with KDSP.
            // Without KDSP it reaches the default Analog_Input1.
            if (inputRouting == InputRouting.AES3_Analog && hasKDSP) // KDSP only
            {
                return kdspWrapper ? InputRoutingMode.Analog_KDSP2 : InputRoutingMode.Analog_Input2;
            }

            // Without KAESOP, or with an AES3 selection other than the three checked here, the
            // AES3 routing also reaches the default below.
            if (inputRouting == InputRouting.AES3 && hasKAESOP)
            {
                if (ampAES3IR == AES3InputRouting.AES3_Input1)
                    return kdspWrapper ? InputRoutingMode.KAESOP_Input1_KDSP : InputRoutingMode.KAESOP_Input1;

                if (ampAES3IR == AES3InputRouting.AES3_Input2)
                    return kdspWrapper ? InputRoutingMode.KAESOP_Input2_KDSP : InputRoutingMode.KAESOP_Input2;

                if (ampAES3IR == AES3InputRouting.AES3_LoopThru)
                    return kdspWrapper ? InputRoutingMode.KAESOP_Loopback_KDSP : InputRoutingMode.KAESOP_Loopback;
            }

            return InputRoutingMode.Analog_Input1; // basic input mode
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns one null per target, which matches the length the binding expects.
            if (value == null)
                return new object[targetTypes.Length];

            var ampInputRoutingMode = (InputRoutingMode)value;
            var kdspWrapper = (((int)ampInputRoutingMode) % 2 != 0);
            // Treated as a KDSP target only when a fourth target exists and its type is
            // KDSPAmplifier or derives from it.
            var isKDSPTarget = targetTypes.Length == 4 && (typeof(KDSPAmplifier).IsAssignableFrom(targetTypes[3]));

            // Ranges follow the enum's declaration order: modes up to Analog_KDSP1 are analog,
            // then up to Analog_KDSP2, then up to KAESOP_Input2_KDSP, and all higher modes are
            // loop-through.
            if (ampInputRoutingMode <= InputRoutingMode.Analog_KDSP1)
            {
                // With four targets, index 1 receives the wrapper flag, and the AES3 and amplifier
                // slots get DoNothing so they are not written.
                if (targetTypes.Length == 4)
                    return new object[] { InputRouting.Analog, kdspWrapper, Binding.DoNothing, Binding.DoNothing };
                else
                    return new object[] { InputRouting.Analog, Binding.DoNothing, Binding.DoNothing };
            }
            if (ampInputRoutingMode <= InputRoutingMode.Analog_KDSP2)
            {
                // A KDSP amplifier stores this range as AES3_Analog and leaves its AES3 selection
                // unchanged.
                if (isKDSPTarget)
                    return new object[] { InputRouting.AES3_Analog, kdspWrapper, Binding.DoNothing, Binding.DoNothing };

                // Any other amplifier stores this range as AES3 routing on input 1. For example,
                // Analog_Input2 with a non-KDSP target becomes AES3 plus AES3_Input1.
                if (targetTypes.Length == 4)
                    return new object[] { InputRouting.AES3, kdspWrapper, AES3InputRouting.AES3_Input1, Binding.DoNothing };
                else
                    return new object[] { InputRouting.AES3, AES3InputRouting.AES3_Input1, Binding.DoNothing };
            }
            if (ampInputRoutingMode <= InputRoutingMode.KAESOP_Input2_KDSP)
            {
                if (targetTypes.Length == 4)
                    return new object[] { InputRouting.AES3, kdspWrapper, AES3InputRouting.AES3_Input2, Binding.DoNothing };
                else
                    return new object[] { InputRouting.AES3, AES3InputRouting.AES3_Input2, Binding.DoNothing };
            }
            
            // Every mode above KAESOP_Input2_KDSP is written back as AES3 loop-through.
            if (targetTypes.Length == 4)
                return new object[] { InputRouting.AES3, kdspWrapper, AES3InputRouting.AES3_LoopThru, Binding.DoNothing };
            else
                return new object[] { InputRouting.AES3, AES3InputRouting.AES3_LoopThru, Binding.DoNothing };
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////
        #region Instancer class

        private static class Instancer
        {
            internal static readonly InputRoutingModeMultiConverter _Instance = new InputRoutingModeMultiConverter();
        }

        #endregion
    }
}
