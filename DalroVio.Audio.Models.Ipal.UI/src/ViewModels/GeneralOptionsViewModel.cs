/*
 * Holds the editable general options of one IPAL channel and groups them behind one Reset, Apply
 * and ShouldApply. OnModelAssigned builds eight child view models, one per limiter, gate or
 * protection block of the channel model, and keeps them in properties. The mode and external gain
 * disable view models are not stored; they are fetched from the model on each read. Reset, Apply
 * and ShouldApply fan out to all ten children, so OnModelAssigned must have run before any of them
 * is called. Dispose then clears the children in two steps: DisposeComponents disposes them and
 * DisposeReferences drops them.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class GeneralOptionsViewModel : BaseBlockViewModel<IPALChannel>, IViewModelCanApply
    {
        /// <summary>
        /// Evaluated on every read: true only when the model behind the channel's Ipal implements
        /// IHaveVirtualSpeaker.
        /// </summary>
        public bool CanVitrualSpeaker => this.Model.Ipal.Model is IHaveVirtualSpeaker;

        /// <summary>
        /// This and the other child view models with private setters are null until OnModelAssigned
        /// runs, and null again after DisposeReferences.
        /// </summary>
        public IPALLimiterViewModel CurrentClamp { get; private set; }
        public IPALLimiterViewModel CurrentLimiter { get; private set; }

        /// <summary>
        /// Not cached here: each read asks the model component for its view model, so this property
        /// is not disposed in DisposeComponents.
        /// </summary>
        public BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>> DisableExtGain => this.Model.IsExternalGainDisabled.GetViewModel<BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>>>();

        public IPALEfficiencyProtectionViewModel EfficiencyProtection { get; private set; }
        public IPALLimiterViewModel ExcursionLimiter { get; private set; }
        public IPALGateViewModel Gate { get; private set; }
        public GenericComponentWithApplyViewModel<RemoteableComponent.WithCommand<IPAL.ModeIPAL>, IPAL.ModeIPAL> IpalMode => this.Model.Mode.GetViewModel<GenericComponentWithApplyViewModel<RemoteableComponent.WithCommand<IPAL.ModeIPAL>, IPAL.ModeIPAL>>();
        public IPALLimiterViewModel PowerLimiter { get; private set; }
        public IPALLimiterViewModel VoltagePeakLimiter { get; private set; }
        public IPALLimiterViewModel VoltageRmsLimiter { get; private set; }

        /// <summary>
        /// Disposes only the eight children created in OnModelAssigned and then calls the base. The
        /// fields are dereferenced without null checks, so this needs OnModelAssigned to have run
        /// first.
        /// </summary>
        protected override void DisposeComponents()
        {
            this.CurrentLimiter.Dispose();
            this.CurrentClamp.Dispose();
            this.PowerLimiter.Dispose();
            this.ExcursionLimiter.Dispose();
            this.Gate.Dispose();
            this.VoltageRmsLimiter.Dispose();
            this.VoltagePeakLimiter.Dispose();
            this.EfficiencyProtection.Dispose();
            base.DisposeComponents();
        }

        /// <summary>
        /// Nulls the child references after they were disposed. From here on, Reset, Apply and
        /// ShouldApply would throw until a model is assigned again.
        /// </summary>
        protected override void DisposeReferences()
        {
            this.CurrentLimiter = null;
            this.CurrentClamp = null;
            this.PowerLimiter = null;
            this.ExcursionLimiter = null;
            this.Gate = null;
            this.VoltageRmsLimiter = null;
            this.VoltagePeakLimiter = null;
            this.EfficiencyProtection = null;
            base.DisposeReferences();
        }

        /// <summary>
        /// The base runs first, then one child is created per block of the channel model. The
        /// current limiter, current clamp and power limiter set ShowEnable to false to hide their
        /// enable control. The other limiters keep the constructor default of true.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            this.CurrentLimiter = new IPALLimiterViewModel()
            {
                Model = this.Model.CurrentLimiter,
                ShowEnable = false
            };

            this.CurrentClamp = new IPALLimiterViewModel()
            {
                Model = this.Model.CurrentClamp,
                ShowEnable = false
            };

            this.PowerLimiter = new IPALLimiterViewModel()
            {
                Model = this.Model.PowerLimiter,
                ShowEnable = false
            };
            
            this.ExcursionLimiter = new IPALLimiterViewModel()
            {
                Model = this.Model.ExcursionLimiter
            };

            this.Gate = new IPALGateViewModel()
            {
                Model = this.Model.Gate
            };

            this.VoltageRmsLimiter = new IPALLimiterViewModel()
            {
                Model = this.Model.VoltageRMSLimiter
            };

            this.VoltagePeakLimiter = new IPALLimiterViewModel()
            {
                Model = this.Model.VoltagePeakLimiter
            };

            this.EfficiencyProtection = new IPALEfficiencyProtectionViewModel()
            {
                Model = this.Model.EfficiencyProtection
            };
        }

        /// <summary>
        /// The eight children reset themselves. The mode and external gain disable values are
        /// copied straight from each component's EditableState, which discards any unapplied edit.
        /// </summary>
        public void Reset()
        {
            this.CurrentLimiter.Reset();
            this.CurrentClamp.Reset();
            this.PowerLimiter.Reset();
            this.DisableExtGain.Value = this.Model.IsExternalGainDisabled.EditableState;
            this.IpalMode.Value = this.Model.Mode.EditableState;
            this.ExcursionLimiter.Reset();
            this.Gate.Reset();
            this.VoltageRmsLimiter.Reset();
            this.VoltagePeakLimiter.Reset();
            this.EfficiencyProtection.Reset();
        }

        /// <summary>
        /// Calls Apply on every child in a fixed order, whether or not it has pending edits. Each
        /// child decides itself what an Apply with nothing pending does.
        /// </summary>
        public void Apply()
        {
            this.CurrentLimiter.Apply();
            this.CurrentClamp.Apply();
            this.PowerLimiter.Apply();
            this.IpalMode.Apply();
            this.DisableExtGain.Apply();
            this.ExcursionLimiter.Apply();
            this.Gate.Apply();
            this.VoltageRmsLimiter.Apply();
            this.VoltagePeakLimiter.Apply();
            this.EfficiencyProtection.Apply();
        }

        /// <summary>
        /// The || chain stops at the first child with pending edits. For example, if only the power
        /// limiter changed, the checks after it are never evaluated.
        /// </summary>
        public bool ShouldApply()
        {
            return this.CurrentLimiter.ShouldApply() ||
                this.CurrentClamp.ShouldApply() ||
                this.PowerLimiter.ShouldApply() ||
                this.IpalMode.ShouldApply() ||
                this.DisableExtGain.ShouldApply() ||
                this.ExcursionLimiter.ShouldApply() ||
                this.Gate.ShouldApply() ||
                this.VoltageRmsLimiter.ShouldApply() ||
                this.VoltagePeakLimiter.ShouldApply() ||
                this.EfficiencyProtection.ShouldApply();
        }
    }
}
