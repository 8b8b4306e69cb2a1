/*
 * Turns a GPX polarity, input mode, input action and output action, bound in that order, into a
 * localized text for the signal level, or a dash when no text applies. There are only two cases
 * with text: a GPIO input set to a muting action, and a fault-detection input whose output action
 * is at or before StandbyActivated. In each case NormallyClosed picks one text key and every other
 * polarity picks the other. The constructor is private, so the single shared instance is reached
 * through Default.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;
using DalroVio.Globalization.Extensions;
using DalroVio.Audio.Models.Flexa.Localization;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class GPXPolarityToTextMultiConverter : IMultiValueConverter
    {
        public static GPXPolarityToTextMultiConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Holds the one instance that Default returns.
        /// </summary>
        private static class Instancer
        {
            internal static readonly GPXPolarityToTextMultiConverter _Instance = new GPXPolarityToTextMultiConverter();
        }

        private GPXPolarityToTextMultiConverter() { }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            GPXPolarity polarity;
            GPXInputModeEnum mode;

            // Exactly four bindings are required. values[2] and values[3] are only type-checked
            // inside the case guards, so a wrong type there falls through to the dash rather than
            // to DoNothing.
            if (values.Length != 4 || !(values[0] is GPXPolarity) || !(values[1] is GPXInputModeEnum))
                return Binding.DoNothing;

            polarity = (GPXPolarity)values[0];
            mode = (GPXInputModeEnum)values[1];

            switch (mode)
            {
                // Both Muting and MutingPulsed lead to the same pair of texts.
                case GPXInputModeEnum.GPIO when values[2] is GPXInputActionEnum && (((GPXInputActionEnum)values[2]) == GPXInputActionEnum.MutingPulsed || ((GPXInputActionEnum)values[2]) == GPXInputActionEnum.Muting):
                    if (polarity == GPXPolarity.NormallyClosed)
                        return TextKeysFlexa.GPX_ActionLt1d.GetString();
                    else
                        return TextKeysFlexa.GPX_ActionGt3.GetString();
                // This test relies on the enum's numeric order: any output action whose underlying
                // value is not above StandbyActivated qualifies.
                case GPXInputModeEnum.FaultDetection when values[3] is GPXOutputActionEnum && (GPXOutputActionEnum)values[3] <= GPXOutputActionEnum.StandbyActivated:
                    if (polarity == GPXPolarity.NormallyClosed)
                        return TextKeysFlexa.GPX_0VDuringFaults.GetString();
                    else
                        return TextKeysFlexa.GPX_5VDuringFaults.GetString();
            }

            // Reached for every other mode, and for a GPIO or fault-detection input whose action
            // fails its guard.
            return "-";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
