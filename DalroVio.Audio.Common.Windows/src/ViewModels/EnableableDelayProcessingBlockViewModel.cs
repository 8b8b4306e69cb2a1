/*
 * Exposes an EnableableDelayProcessingBlock's enable switch and delay as view models; each
 * property asks ViewModelManager for the view model of the matching sub-model on every read, so
 * nothing is cached here.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class EnableableDelayProcessingBlockViewModel : GenericProcessingBlockViewModel<EnableableDelayProcessingBlock>
    {
        #region Properties

        public EnableViewModel Enable => ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable);

        public DelayViewModel Delay => ViewModelManager.GetViewModel<DelayViewModel>(Model.Delay);

        #endregion //Properties

        #region Constructor

        public EnableableDelayProcessingBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
