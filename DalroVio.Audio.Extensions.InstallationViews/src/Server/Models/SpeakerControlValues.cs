using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class SpeakerControlValues
    {
        public string Title { get; set; }
        public SpeakerControlGain Gain { get; set; }
        public MismatchValue<bool> Mute { get; set; }

        public static SpeakerControlValues FromControl(SpeakerControl control)
        {
            SpeakerControlValues r = new SpeakerControlValues();

            // With no speakers, Gain and Mute stay null.
            if (control.Speakers.Count == 0)
                return r;

            // Widest range across speakers; if none has ranged details, the bounds stay infinite
            // and both Can flags are false.
            double globalMaximum = double.NegativeInfinity;
            double globalMinimum = double.PositiveInfinity;
            // The first speaker's values are the ones reported; others only set the mismatch
            // flags.
            double? oneGainValue = control.Speakers[0].ProvideGain.EditableState;
            bool gainMismatch = false;

            bool? oneMuteValue = control.Speakers[0].ProvideMute.EditableState;
            bool muteMismatch = false;

            /*
             Se anche uno solo degli speaker è in mute,
             l'icona di mute inserita nell'SpeakerControl risulterà accesa,
             indipendentemente dal fatto che gli speaker siano unmuted.

             Stesso comportamento per il valore del gain nel caso di mismatch tra
             speaker.

             Si potrà cliccare sulla icona di mute per toggleare il valore di tutti gli
             speaker associati, forzando il loro stato di mute.
            */
            foreach (var speaker in control.Speakers)
            {
                if (speaker.ProvideGain.StateDetails is IRangedStateDetails<double> stateDetails)
                {
                    if (stateDetails.Maximum > globalMaximum)
                        globalMaximum = stateDetails.Maximum;

                    if (stateDetails.Minimum < globalMinimum)
                        globalMinimum = stateDetails.Minimum;
                }

                if (speaker.ProvideGain.EditableState != oneGainValue)
                    gainMismatch = true;

                if (speaker.ProvideMute.EditableState != oneMuteValue)
                {
                    muteMismatch = true;
                }
            }

            // Unlike zones, there is no blocked check here; only the range limits stepping.
            r.Gain = new SpeakerControlGain()
            {
                Value = ConversionHelper.DbToLinear(oneGainValue.Value),
                Mismatch = gainMismatch,
                CanIncrease = oneGainValue < globalMaximum,
                CanDecrease = oneGainValue > globalMinimum,
            };

            r.Mute = new MismatchValue<bool>()
            {
                Mismatch = muteMismatch,
                Value = oneMuteValue.Value,
            };

            return r;
        }
    }
}
