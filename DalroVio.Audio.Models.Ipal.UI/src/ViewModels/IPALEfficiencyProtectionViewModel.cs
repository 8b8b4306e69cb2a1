/*
 * Edits the threshold and enable setting of an efficiency protection block through component view
 * models taken from the model. Edits are held in those view models until Apply. Reset reloads them
 * from the model, and ShouldApply reports whether any of them differs.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class IPALEfficiencyProtectionViewModel : GenericProcessingBlockViewModel<IPALEfficiencyProtection>, IViewModelCanApply
    {
        public ThresholdWithApplyViewModel Threshold => this.Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>();
        public EnableWithApplyViewModel Enable => this.Model.Enable.GetViewModel<EnableWithApplyViewModel>();
        public string Description => this.Model.Description;


        /// <summary>
        /// True as soon as one of the two components has a pending edit. The enable check is
        /// skipped when the threshold already reports one.
        /// </summary>
        public bool ShouldApply()
        {
            return this.Threshold.ShouldApply() ||
                this.Enable.ShouldApply();
        }

        public void Apply()
        {
            this.Threshold.Apply();
            this.Enable.Apply();
        }

        /// <summary>
        /// Copies each component's EditableState back into its view model, so unapplied edits are
        /// lost.
        /// </summary>
        public void Reset()
        {
            this.Threshold.Value = this.Model.Threshold.EditableState;
            this.Enable.Value = this.Model.Enable.EditableState;
        }
    }
}
