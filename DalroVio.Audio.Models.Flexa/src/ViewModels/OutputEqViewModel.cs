/*
 * Presents one output way: its VPeak, VRms and IPeak meters, bridge enable, total gain reduction
 * and equalizer. The meters and switches are resolved from the view model manager on each access
 * by casting the model to Way. The equalizer is resolved once per model assignment and given the
 * way's mute. On teardown it is disposed and its reference released.
 */
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using MuteViewModel=DalroVio.Audio.Common.Windows.ViewModels.MuteViewModel;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class OutputEqViewModel : GenericProcessingBlockViewModel<SignalProcessingLine>
    {
        public MeterViewModel VMeterPeak => MVVM.ViewModelManager.GetViewModel<MeterViewModel>(((Way)Model).Output.VPeak);

        public MeterViewModel VMeterRms => MVVM.ViewModelManager.GetViewModel<MeterViewModel>(((Way)Model).Output.VRms);

        public MeterViewModel IMeterPeak => MVVM.ViewModelManager.GetViewModel<MeterViewModel>(((Way)Model).Output.IPeak);

        public EnableViewModel IsBridgeEnabled => MVVM.ViewModelManager.GetViewModel<EnableViewModel>(((Way) Model).IsBridgeEnabled);

        public EqualizerViewModel Equalizer { get; private set; }

        public GainReductionMeterViewModel TotalGainReduction => MVVM.ViewModelManager.GetViewModel<GainReductionMeterViewModel>(((Way) Model).TotalGainReduction);

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            Equalizer = GetEqualizer();
        }

        protected override void DisposeComponents()
        {
            if (Equalizer != null)
            {
                Equalizer.Dispose();
            }

            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            Equalizer = null;

            base.DisposeReferences();
        }

        private EqualizerViewModel GetEqualizer()
        {
            // The equalizer is the way block with Id "eq". When it resolves, the block with Id
            // "mute" supplies its Mute view model.
            var equalizer = MVVM.ViewModelManager.GetViewModel<EqualizerViewModel>(((Way)Model)?.Blocks.FirstOrDefault(x => x.Id == "eq"));
            if (equalizer != null)
            {
                // This is a hard cast, so a "mute" block of another type throws. A missing block
                // leaves mute null, and null is passed on to the view model manager.
                var mute = (MuteProcessingBlock) ((Way) Model)?.Blocks.FirstOrDefault(x => x.Id == "mute");
                equalizer.Mute = MVVM.ViewModelManager.GetViewModel<MuteViewModel>(mute?.Mute);
            }

            return equalizer;
        }
    }
}
