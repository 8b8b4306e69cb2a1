/*
 * Exposes a DampingControlBlock's enable switch and damping factor as view models, each fetched
 * from ViewModelManager for the block's matching sub-model whenever the property is read.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class DampingControlBlockViewModel : GenericProcessingBlockViewModel<DampingControlBlock>
    {
        #region Properties

        public EnableViewModel Enable => ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable);

        public DampingFactorViewModel DampingFactor => ViewModelManager.GetViewModel<DampingFactorViewModel>(Model.DampingFactor);

        #endregion //Properties

        #region Constructor

        public DampingControlBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
