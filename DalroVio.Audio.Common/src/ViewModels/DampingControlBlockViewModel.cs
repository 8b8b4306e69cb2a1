/*
 * Exported view model for a damping control block. It exposes the block's Enable and DampingFactor
 * components as view models, asking ViewModelManager for each one on every read instead of storing
 * it.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    [Export]
    public class DampingControlBlockViewModel : GenericProcessingBlockViewModel<DampingControlBlock> {
        /// <summary>
        /// ViewModel associated to property Model.Enable
        /// </summary>
        public EnableViewModel Enable {
            // Nothing in this class keeps or disposes the returned view model.
            get { return ViewModelManager.GetViewModel<EnableViewModel>(Model.Enable); }
        }

        /// <summary>
        /// ViewModel associated to property Model.DampingFactor
        /// </summary>
        public DampingFactorViewModel DampingFactor {
            get { return ViewModelManager.GetViewModel<DampingFactorViewModel>(Model.DampingFactor); }
        }
    }
}
