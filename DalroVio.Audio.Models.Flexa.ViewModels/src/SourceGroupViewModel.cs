/*
 * Exposes a source group's gain and delay as view models looked up through ViewModelManager on
 * each read, and passes its description straight through from the model.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SourceGroupViewModel : GenericProcessingBlockViewModel<ISignalSourceGroup>
    {
        public GainProcessingBlockViewModel Gain => ViewModelManager.GetViewModel<GainProcessingBlockViewModel>(Model.Gain);

        public DelayProcessingBlockViewModel Delay => ViewModelManager.GetViewModel<DelayProcessingBlockViewModel>(Model.Delay);

        public string Description => Model.Description;

        public void Refresh()
        {
            // Description is read from the model rather than stored, so callers use Refresh to
            // make bindings read it again.
            OnPropertyChanged(nameof(Description));
        }
    }
}
