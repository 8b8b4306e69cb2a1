/*
 * Decides whether a target-input checkbox of one GPX pin is enabled, from six multi-binding
 * values. These are a required first value, the input index, all pin view models, the pin being
 * shown, the input mode and the current input action. In exclusive mode with the MODIFY action, an
 * input already taken by another pin with the same action is disabled; every other combination
 * leaves it enabled. A wrong count or type returns Binding.DoNothing, so the last state is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class TargetInputToIsEnabledMultiConverter : IMultiValueConverter
    {
        #region Properties

        public static TargetInputToIsEnabledMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Constructors

        private TargetInputToIsEnabledMultiConverter()
        {
        }
        #endregion

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values == null || values.Length != 6)
            {
                return Binding.DoNothing;
            }
            // This value is only checked for null. When it is missing the control is disabled,
            // rather than keeping its last state.
            if(values[0] == null)
            {
                return false;
            }
            int inputIndex;
            IList<GPXPinViewModel> gpxPinViewModels;
            GPXPinViewModel pinViewModel;
            GPXInputModeEnum inputMode;
            GPXInputActionEnum currentInputAction;
            // Each value is type-tested before any cast, so a value that is not yet bound cannot
            // cause an invalid cast.
            if(values[1] is int 
                && (gpxPinViewModels = values[2] as IList<GPXPinViewModel>) != null
                && (pinViewModel = values[3] as GPXPinViewModel) != null
                && values[4] is GPXInputModeEnum
                && values[5] is GPXInputActionEnum)
            {
                inputIndex = (int)values[1];
                inputMode = (GPXInputModeEnum)values[4];
                currentInputAction = (GPXInputActionEnum)values[5];
            }
            else
            {
                return Binding.DoNothing;
            }

            if(inputMode == GPXInputModeEnum.EXCLUSIVE
                && currentInputAction == GPXInputActionEnum.MODIFY)
            {
                // Only pins sharing the current action compete, and the bound pin is skipped so
                // its own selection never disables itself. inputIndex must be a valid index into
                // every such pin's TargetInputs. Example: if pin B with MODIFY has input 2 set,
                // input 2 is disabled on pin A but stays enabled on B.
                foreach(GPXPinViewModel otherPin in gpxPinViewModels.Where(
                    g => g.InputAction == currentInputAction))
                {
                    if(otherPin != pinViewModel && otherPin.TargetInputs[inputIndex].Value)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way; the six inputs cannot be rebuilt from a single flag.
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly TargetInputToIsEnabledMultiConverter _Instance = new TargetInputToIsEnabledMultiConverter();
        }
        #endregion
    }
}
