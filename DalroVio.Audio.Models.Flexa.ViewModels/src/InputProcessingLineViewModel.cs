/*
 * Presents one input processing line to the view. Assigning a model seeds the overall gain, delay
 * and mute values, fetches meter, enable and equalizer view models, and attaches an advanced or
 * user equalizer only when the root entity's model implements the matching capability interface.
 * Later changes to the model's overall values come through OnModelPropertyChanged and are copied
 * into properties that notify bindings. Delay, gain, mute and polarity are taken from whichever
 * equalizer is present, falling back to the line model's own blocks.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.MVVM;
using DalroVio.Network;

using static DalroVio.Audio.Models.Flexa.Localization.TextKeysFlexa;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class InputProcessingLineViewModel : SignalProcessingLineViewModel<InputProcessingLine>
    {
        /// <summary>
        /// Local copies of the model's overall values, so the view is notified only when a value
        /// actually changes.
        /// </summary>
        private double m_overallDelayValue;
        private double m_overallGainValue;
        private bool m_overallMuteStatus;

        /// <summary>
        /// Lookup order is Equalizer, then UserEQ, then the line model's own delay block. When both
        /// equalizers exist, Equalizer wins, and a null Delay on one equalizer falls through to the
        /// next source.
        /// </summary>
        public DelayViewModel Delay => Equalizer?.Delay
            ?? UserEQ?.Delay
            ?? ViewModelManager.GetViewModel<DelayViewModel>(Model.Delay.Delay);

        public string Description { get; set; }

        public EnableViewModel Enable { get; private set; }

        public EqualizerViewModel Equalizer { get; private set; }

        public int FirstWayIndex { get; set; }

        public GainViewModel Gain => Equalizer?.Gain
            ?? UserEQ?.Gain
            ?? ViewModelManager.GetViewModel<GainViewModel>(Model.Gain.Gain);

        public MuteViewModel Mute => Equalizer?.Mute
            ?? UserEQ?.Mute
            ?? ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute.Mute);

        public double OverallDelayValue
        {
            get { return m_overallDelayValue; }
            private set
            {
                // Exact floating-point comparison: any difference at all, however small, raises a
                // notification.
                if (m_overallDelayValue != value)
                {
                    m_overallDelayValue = value;
                    OnPropertyChanged(nameof(OverallDelayValue));
                }
            }
        }

        public double OverallGainValue
        {
            get { return m_overallGainValue; }
            private set
            {
                if (m_overallGainValue != value)
                {
                    m_overallGainValue = value;
                    OnPropertyChanged(nameof(OverallGainValue));
                }
            }
        }

        public bool OverallMuteStatus
        {
            get { return m_overallMuteStatus; }
            private set
            {
                if (value != m_overallMuteStatus)
                {
                    m_overallMuteStatus = value;
                    OnPropertyChanged(nameof(OverallMuteStatus));
                }
            }
        }

        public PolarityViewModel Polarity => Equalizer?.Polarity
            ?? UserEQ?.Polarity
            ?? ViewModelManager.GetViewModel<PolarityViewModel>(Model.Polarity.Polarity);

        /// <summary>
        /// Unlike delay or gain, shading is always read from the line model and never from an
        /// equalizer.
        /// </summary>
        public GainViewModel Shading => ViewModelManager.GetViewModel<GainViewModel>(Model.Shading.Shading);

        public SpeakerViewModel Speaker => ViewModelManager.GetViewModel<SpeakerViewModel>(Model.Speaker);

        /// <summary>
        /// Evaluated on each read against the root entity, not cached from OnModelAssigned.
        /// </summary>
        public bool SupportsEq => RootEntity.Model is ISupportAdvancedEq || RootEntity.Model is ISupportUserEQ;

        public EqualizerViewModel UserEQ { get; private set; }

        public MeterViewModel VMeterPeak { get; private set; }

        public MeterViewModel VMeterRms { get; private set; }

        /// <summary>
        /// Only the three overall properties are mirrored here; every other change goes straight to
        /// the base handler.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InputProcessingLine.OverallMute)) { OverallMuteStatus = Model.OverallMute; }
            else if (e.PropertyName == nameof(InputProcessingLine.OverallGain)) { OverallGainValue = Model.OverallGain; }
            else if (e.PropertyName == nameof(InputProcessingLine.OverallDelay)) { OverallDelayValue = Model.OverallDelay; }

            base.OnModelPropertyChanged(sender, e);
        }

        private static EqualizerViewModel getEqualizer(InputProcessingLine inputProcessingLine)
        {
            var vm = ViewModelManager.GetViewModel<EqualizerViewModel>(inputProcessingLine.Equalizer);
            if (vm != null)
            {
                // Both equalizer kinds receive the line's own MuteViewModel, so Mute resolves to
                // the same view model whichever source supplies it.
                vm.Mute = ViewModelManager.GetViewModel<MuteViewModel>(inputProcessingLine.Mute.Mute);
            }
            return vm;
        }

        private static EqualizerViewModel getUserEqualizer(InputProcessingLine inputProcessingLine)
        {
            var vm = ViewModelManager.GetViewModel<EqualizerViewModel>(inputProcessingLine.UserEQ);
            if (vm != null)
            {
                vm.Mute = ViewModelManager.GetViewModel<MuteViewModel>(inputProcessingLine.Mute.Mute);
            }
            return vm;
        }

        protected override void DisposeComponents()
        {
            // Null-conditional calls allow disposal before OnModelAssigned has run, or when an
            // equalizer was never created.
            VMeterPeak?.Dispose();
            VMeterRms?.Dispose();
            Enable?.Dispose();
            Equalizer?.Dispose();
            UserEQ?.Dispose();

            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            // Clearing happens after DisposeComponents, so later property reads fall back to the
            // model lookups instead of reaching disposed view models.
            VMeterPeak = null;
            VMeterRms = null;
            Enable = null;
            Equalizer = null;
            UserEQ = null;

            base.DisposeReferences();
        }

        protected override void OnModelAssigned()
        {
            // The base call runs first, so Model and RootEntity are usable in the steps below.
            base.OnModelAssigned();

            var model = Model;

            // Seeded directly because these values may already be set before any change event
            // arrives.
            OverallGainValue = model.OverallGain;
            OverallDelayValue = model.OverallDelay;
            OverallMuteStatus = model.OverallMute;

            VMeterPeak = ViewModelManager.GetViewModel<MeterViewModel>(model.Output.VPeak);
            VMeterRms = ViewModelManager.GetViewModel<MeterViewModel>(model.Output.VRms);
            Enable = ViewModelManager.GetViewModel<EnableViewModel>(model.Enable);


            // The two checks are independent: a root supporting both interfaces gets both
            // equalizers.
            if (RootEntity.Model is ISupportAdvancedEq)
                Equalizer = getEqualizer(model);

            if (RootEntity.Model is ISupportUserEQ)
                UserEQ = getUserEqualizer(model);
        }
    }
}
