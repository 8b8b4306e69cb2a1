/*
 * Gathers the advanced protection settings of one IPAL channel into a single view model that can
 * report, apply and discard pending edits together. These settings are the limiters, gate, energy
 * save, efficiency protection and several numeric and flag values. Each property asks
 * ViewModelManager for the view model bound to one component of the channel model, so pending
 * edits live in those child view models and not here. ShouldApply, Apply and Reset each cover the
 * same sixteen children, so a new setting must be added to all three to take part.
 */
namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    using DalroVio.Audio.Common.Windows.ViewModels;
    using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
    using DalroVio.Audio.Models.Ipal.IPAL;
    using DalroVio.Audio.Models.Ipal.Interfaces;
    using DalroVio.Entities.Components.Base;
    using DalroVio.MVVM;

    public class AdvancedOptionsViewModel : BaseBlockViewModel<IPALChannel>, IViewModelCanApply
    {
        /// <summary>
        /// Each read looks up the child view model for the model's component again, so the result
        /// follows whatever component the model currently holds.
        /// </summary>
        public IPALLimiterViewModel CurrentLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.CurrentLimiter);

        public IPALLimiterViewModel PowerLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.PowerLimiter);

        public IPALLimiterViewModel CurrentClamp => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.CurrentClamp);

        /// <summary>
        /// Exposed as Brownout but backed by the model's ClipLimiter component, so binding,
        /// applying or resetting Brownout acts on ClipLimiter.
        /// </summary>
        public IPALLimiterViewModel Brownout => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.ClipLimiter);

        public IPALLimiterViewModel ThermalLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.ThermalLimiter);

        public IPALLimiterViewModel ExcursionLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.ExcursionLimiter);

        public IPALGateViewModel Gate => ViewModelManager.GetViewModel<IPALGateViewModel>(Model.Gate);

        public IPALLimiterViewModel VoltageRmsLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.VoltageRMSLimiter);
        
        public IPALLimiterViewModel VoltagePeakLimiter => ViewModelManager.GetViewModel<IPALLimiterViewModel>(Model.VoltagePeakLimiter);

        public IPALEnergySaveViewModel EnergySave => ViewModelManager.GetViewModel<IPALEnergySaveViewModel>(Model.EnergySave);

        public DoubleComponentWithApplyViewModel OverCurrentProtectionThreshold => ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.OverCurrentProtectionThreshold);

        public DoubleComponentWithApplyViewModel Rp => ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.Rp);

        public DoubleComponentWithApplyViewModel SafeModePowerLimiter => ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.SafeModePowerLimiterSet);

        public BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>> IsPressureSensorGain20Enabled => ViewModelManager.GetViewModel<BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>>>(Model.IsPressureSensorGain20Enabled);

        /// <summary>
        /// Reads the flag from Model.Ipal rather than from the channel itself, unlike the other
        /// settings here.
        /// </summary>
        public BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>> DisableDpcWarnings => ViewModelManager.GetViewModel<BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>>>(Model.Ipal.DisableDpcWarnings);

        public IPALEfficiencyProtectionViewModel EfficiencyProtection => ViewModelManager.GetViewModel<IPALEfficiencyProtectionViewModel>(Model.EfficiencyProtection);

        /// <summary>
        /// A capability check made on each read from the runtime type of the Ipal model; it is
        /// false when that model does not implement IHaveVirtualSpeaker.
        /// </summary>
        public bool CanVitrualSpeaker => Model.Ipal.Model is IHaveVirtualSpeaker;

        public bool CanEnergySave => Model.Ipal.Model is IHaveEnergySave;

        #region IViewModelCanApply implementation

        public bool ShouldApply()
        {
            // Short-circuit OR: it returns true at the first child with something to apply and
            // skips the rest; it is false only when all sixteen report nothing.
            return CurrentLimiter.ShouldApply() ||
                PowerLimiter.ShouldApply() ||
                CurrentClamp.ShouldApply() ||
                Brownout.ShouldApply() ||
                ThermalLimiter.ShouldApply() ||
                ExcursionLimiter.ShouldApply() ||
                Gate.ShouldApply() ||
                VoltageRmsLimiter.ShouldApply() ||
                VoltagePeakLimiter.ShouldApply() ||
                EnergySave.ShouldApply() ||
                EfficiencyProtection.ShouldApply() ||
                OverCurrentProtectionThreshold.ShouldApply() ||
                Rp.ShouldApply() ||
                SafeModePowerLimiter.ShouldApply() ||
                IsPressureSensorGain20Enabled.ShouldApply() ||
                DisableDpcWarnings.ShouldApply();
        }

        public void Apply()
        {
            // Every child is told to apply, in this fixed order, without checking ShouldApply
            // first, so children with no pending edit are called too.
            CurrentLimiter.Apply();
            PowerLimiter.Apply();
            CurrentClamp.Apply();
            Brownout.Apply();
            ThermalLimiter.Apply();
            ExcursionLimiter.Apply();
            Gate.Apply();
            VoltageRmsLimiter.Apply();
            VoltagePeakLimiter.Apply();
            EnergySave.Apply();
            EfficiencyProtection.Apply();
            OverCurrentProtectionThreshold.Apply();
            Rp.Apply();
            SafeModePowerLimiter.Apply();
            IsPressureSensorGain20Enabled.Apply();
            DisableDpcWarnings.Apply();
        }

        public void Reset()
        {
            CurrentLimiter.Reset();
            PowerLimiter.Reset();
            CurrentClamp.Reset();
            Brownout.Reset();
            ThermalLimiter.Reset();
            ExcursionLimiter.Reset();
            Gate.Reset();
            VoltageRmsLimiter.Reset();
            VoltagePeakLimiter.Reset();
            EnergySave.Reset();
            EfficiencyProtection.Reset();
            // These five numeric and flag children have no Reset call here; instead each Value is
            // overwritten with the model component's EditableState, which drops any unapplied
            // edit.
            OverCurrentProtectionThreshold.Value = Model.OverCurrentProtectionThreshold.EditableState;
            Rp.Value = Model.Rp.EditableState;
            SafeModePowerLimiter.Value = Model.SafeModePowerLimiterSet.EditableState;
            IsPressureSensorGain20Enabled.Value = Model.IsPressureSensorGain20Enabled.EditableState;
            DisableDpcWarnings.Value = Model.Ipal.DisableDpcWarnings.EditableState;
        }
        #endregion

        /// <summary>
        /// Only defers to the base class disposal.
        /// </summary>
        protected override void DisposeComponents()
        {
            base.DisposeComponents();
        }
    }
}
