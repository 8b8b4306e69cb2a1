/*
 * Exposes a GainProcessingBlock's gain as a GainViewModel, which ViewModelManager supplies for the
 * block's Gain sub-model on every read of the property.
 */
using System.ComponentModel.Composition;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class GainProcessingBlockViewModel : GenericProcessingBlockViewModel<GainProcessingBlock>
    {
        #region Properties

        public GainViewModel Gain => ViewModelManager.GetViewModel<GainViewModel>(Model.Gain);
        
        #endregion //Properties

        #region Constructor

        public GainProcessingBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
