/*
 * Exposes the enable and delay parts of an EnableableDelayProcessingBlock as view models, fetching
 * each from ViewModelManager on every read of Enable or Delay rather than storing it.
 */
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class EnableableDelayProcessingBlockViewModel : GenericProcessingBlockViewModel<EnableableDelayProcessingBlock>
    {
        public EnableViewModel Enable
        {
            get { return ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable); }
        }

        public DelayViewModel Delay
        {
            get { return ViewModelManager.GetViewModel<DelayViewModel>(Model.Delay); }
        }
    }
}
