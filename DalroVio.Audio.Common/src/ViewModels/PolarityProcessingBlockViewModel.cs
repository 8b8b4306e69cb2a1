/*
 * Exposes the polarity part of a PolarityProcessingBlock as a view model, fetched from
 * ViewModelManager each time Polarity is read.
 */
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class PolarityProcessingBlockViewModel : GenericProcessingBlockViewModel<PolarityProcessingBlock>
    {
        public PolarityViewModel Polarity
        {
            get { return ViewModelManager.GetViewModel<PolarityViewModel>(Model.Polarity); }
        }
    }
}
