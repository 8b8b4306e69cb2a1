/*
 * Exposes the gain part of a GainProcessingBlock as a view model, fetched from ViewModelManager
 * each time Gain is read.
 */
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class GainProcessingBlockViewModel : GenericProcessingBlockViewModel<GainProcessingBlock>
    {
        public GainViewModel Gain
        {
            get { return ViewModelManager.GetViewModel<GainViewModel>(Model.Gain); }
        }
    }
}
