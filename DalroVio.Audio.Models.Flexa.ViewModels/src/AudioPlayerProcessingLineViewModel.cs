/*
 * Supplies peak and RMS meter view models for an audio player processing line. It reads the meters
 * from the model's input and maps each through the view model manager. It returns null when either
 * the input or the meter is missing.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class AudioPlayerProcessingLineViewModel : MeteredSignalProcessingLineViewModel<AudioPlayerSignalProcessingLine>
    {
        public override MeterViewModel VMeterPeak
        {
            get
            {
                // The null-conditional access yields null when Input is null, so both a missing
                // input and a missing meter reach the same early return.
                var _meter = this.Model.Input?.VPeak;
                if (_meter == null)
                    return null;
                return ViewModelManager.GetViewModel<MeterViewModel>(_meter);
            }
        }
        public override MeterViewModel VMeterRms
        {
            get
            {
                var _meter = this.Model.Input?.VRms;
                if (_meter == null)
                    return null;
                return ViewModelManager.GetViewModel<MeterViewModel>(_meter);
            }
        }
    }
}
