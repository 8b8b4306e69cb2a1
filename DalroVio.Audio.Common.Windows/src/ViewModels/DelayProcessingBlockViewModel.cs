/*
 * Exposes a DelayProcessingBlock's delay setting as a DelayViewModel, fetched from
 * ViewModelManager for the block's Delay sub-model each time the property is read.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class DelayProcessingBlockViewModel : GenericProcessingBlockViewModel<DelayProcessingBlock>
    {
        #region Properties

        public DelayViewModel Delay => ViewModelManager.GetViewModel<DelayViewModel>(Model.Delay);

        #endregion //Properties

        #region Constructor

        public DelayProcessingBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
