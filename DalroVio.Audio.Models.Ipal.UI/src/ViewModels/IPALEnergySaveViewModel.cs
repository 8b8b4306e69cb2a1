/*
 * Edits the threshold and activation time of an energy save block. Each value lives in a view
 * model fetched from its model component on every property read. Apply pushes the edits, Reset
 * reloads them from each component's EditableState, and ShouldApply reports whether either has a
 * pending edit.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class IPALEnergySaveViewModel : GenericProcessingBlockViewModel<IPALEnergySave>, IViewModelCanApply
    {
        public ThresholdWithApplyViewModel Threshold => this.Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>();
        public DoubleComponentWithApplyViewModel ActivationTime => this.Model.ActivationTime.GetViewModel<DoubleComponentWithApplyViewModel>();
        public string Description => this.Model.Description;


        /// <summary>
        /// Short-circuits: a pending threshold edit means the activation time is not checked.
        /// </summary>
        public bool ShouldApply()
        {
            return this.Threshold.ShouldApply() ||
                this.ActivationTime.ShouldApply();
        }

        public void Apply()
        {
            this.Threshold.Apply();
            this.ActivationTime.Apply();
        }

        /// <summary>
        /// Overwrites both edited values with the model's EditableState, discarding changes that
        /// were not applied.
        /// </summary>
        public void Reset()
        {
            this.Threshold.Value = this.Model.Threshold.EditableState;
            this.ActivationTime.Value = this.Model.ActivationTime.EditableState;
        }
    }
}
