using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    [Export]
    public class PilotToneGeneratorBlockViewModel : GenericProcessingBlockViewModel<PilotToneGeneratorBlock>
    {
        /// <summary>
        /// ViewModel associated to property Model.Enable
        /// </summary>
        public EnableViewModel Enable {
            // Child view models are looked up on every read and never held or disposed here.
            // Amplitude is shown through a ThresholdViewModel.
            get { return ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable); }
        }

        /// <summary>
        /// ViewModel associated to property Model.Amplitude
        /// </summary>
        public ThresholdViewModel Amplitude {
            get { return ViewModelManager.GetViewModel<ThresholdViewModel>(Model.Amplitude); }
        }

        /// <summary>
        /// ViewModel associated to property Model.Frequency
        /// </summary>
        public FrequencyViewModel Frequency {
            get { return ViewModelManager.GetViewModel<FrequencyViewModel>(Model.Frequency); }
        }
    }
}
