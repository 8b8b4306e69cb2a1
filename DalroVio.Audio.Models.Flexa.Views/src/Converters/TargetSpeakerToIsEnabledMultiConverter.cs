/*
 * Decides whether a target-speaker checkbox of one GPX pin is enabled. It takes the same six
 * values as the target-input converter, but with a speaker index in second place. In exclusive
 * mode, for the PASS and INDEPENDENT actions, a speaker already chosen by another pin with the
 * same action is disabled. MODIFY and any other action leave every speaker enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class TargetSpeakerToIsEnabledMultiConverter : IMultiValueConverter
    {
        #region Properties

        public static TargetSpeakerToIsEnabledMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Constructors

        private TargetSpeakerToIsEnabledMultiConverter()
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
            // A null first value disables the control outright, instead of keeping the last state.
            if(values[0] == null)
            {
                return false;
            }
            int speakerIndex;
            IList<GPXPinViewModel> gpxPinViewModels;
            GPXPinViewModel pinViewModel;
            GPXInputModeEnum inputMode;
            GPXInputActionEnum currentInputAction;
            // Each value is type-tested before the casts, so unbound or wrong values return
            // Binding.DoNothing instead of throwing.
            if(values[1] is int 
                && (gpxPinViewModels = values[2] as IList<GPXPinViewModel>) != null
                && (pinViewModel = values[3] as GPXPinViewModel) != null
                && values[4] is GPXInputModeEnum
                && values[5] is GPXInputActionEnum)
            {
                speakerIndex = (int)values[1];
                inputMode = (GPXInputModeEnum)values[4];
                currentInputAction = (GPXInputActionEnum)values[5];
            }
            else
            {
                return Binding.DoNothing;
            }

            if(inputMode == GPXInputModeEnum.EXCLUSIVE)
            {
                // Only PASS and INDEPENDENT are constrained. Other actions fall out of the switch
                // and return true, even in exclusive mode.
                switch(currentInputAction)
                {
                    case GPXInputActionEnum.PASS:
                    case GPXInputActionEnum.INDEPENDENT:
                        // Pins with the same action compete for each speaker, and the bound pin is
                        // skipped. speakerIndex must be a valid index into every such pin's
                        // TargetSpeakers.
                        foreach(GPXPinViewModel otherPin in gpxPinViewModels.Where(
                            g => g.InputAction == currentInputAction))
                        {
                            // The selection is a nullable bool, and null counts as not chosen.
                            // Only an explicit true on another pin disables the speaker here.
                            if(otherPin != pinViewModel && otherPin.TargetSpeakers[speakerIndex].Value.GetValueOrDefault())
                            {
                                return false;
                            }
                        }
                        break;
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly TargetSpeakerToIsEnabledMultiConverter _Instance = new TargetSpeakerToIsEnabledMultiConverter();
        }
        #endregion
    }
}
