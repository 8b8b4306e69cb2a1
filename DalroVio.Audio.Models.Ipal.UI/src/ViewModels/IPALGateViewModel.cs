/*
 * Edits the threshold, attenuation and hold time of a gate block. Each value sits in a component
 * view model fetched from the model on every read. ShouldApply reports pending edits across all
 * three, Apply pushes them in the same order, and Reset reloads each from its component's
 * EditableState.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class IPALGateViewModel : GenericProcessingBlockViewModel<IPALGate>, IViewModelCanApply
    {
        public ThresholdWithApplyViewModel Threshold => this.Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>();
        public DoubleComponentWithApplyViewModel Attenuation => this.Model.Attenuation.GetViewModel<DoubleComponentWithApplyViewModel>();
        public DoubleComponentWithApplyViewModel HoldTime => this.Model.HoldTime.GetViewModel<DoubleComponentWithApplyViewModel>();
        public string Description => this.Model.Description;


        /// <summary>
        /// Stops at the first component with a pending edit. For example, a changed threshold alone
        /// returns true without asking attenuation or hold time.
        /// </summary>
        public bool ShouldApply()
        {
            return this.Threshold.ShouldApply() ||
                this.Attenuation.ShouldApply() ||
                this.HoldTime.ShouldApply();
        }

        public void Apply()
        {
            this.Threshold.Apply();
            this.Attenuation.Apply();
            this.HoldTime.Apply();
        }

        /// <summary>
        /// Restores all three values from the model and drops unapplied edits. The gate has no
        /// local state of its own to reset.
        /// </summary>
        public void Reset()
        {
            this.Threshold.Value = this.Model.Threshold.EditableState;
            this.Attenuation.Value = this.Model.Attenuation.EditableState;
            this.HoldTime.Value = this.Model.HoldTime.EditableState;
        }
    }
}
