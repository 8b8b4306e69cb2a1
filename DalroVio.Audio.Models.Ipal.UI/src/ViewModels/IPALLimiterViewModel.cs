/*
 * Edits one IPAL limiter block: gain, enable, threshold, attack and release through component view
 * models, plus a spare enable flag held locally. The local flag mirrors the model's Enable0 when a
 * model is assigned, when the model reports an Enable0 change, and on Reset. Apply writes it back
 * last. For a voltage RMS limiter, switching the flag also swaps the threshold formula and the
 * state details of the attack time and threshold components. ShowEnable and ThresholdMath are
 * view-only state that raise change notifications.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using System;
using System.ComponentModel;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.MVVM;


namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    public class IPALLimiterViewModel : GenericProcessingBlockViewModel<BaseIPALLimiter>, IViewModelCanApply
    {
        private bool m_ShowEnable;
        /// <summary>
        /// Local working copy of the model's Enable0. It may differ from the model until Apply, and
        /// that difference counts as a pending edit in ShouldApply.
        /// </summary>
        private bool m_spareEnable0;

        private IMathematicalFormula m_thresholdMath;

        public GainWithApplyViewModel Gain => this.Model.Gain.GetViewModel<GainWithApplyViewModel>();
        public EnableWithApplyViewModel Enable => this.Model.Enable.GetViewModel<EnableWithApplyViewModel>();
        public ThresholdWithApplyViewModel Threshold => this.Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>();
        public DoubleComponentWithApplyViewModel AttackTime => this.Model.AttackTime.GetViewModel<DoubleComponentWithApplyViewModel>();
        public DoubleComponentWithApplyViewModel ReleaseTime => this.Model.ReleaseTime.GetViewModel<DoubleComponentWithApplyViewModel>();

        public bool UseGain => this.Model.UseGain;
        public bool UseAttack => this.Model.UseAttack;
        public bool UseRelease => this.Model.UseRelease;
        public bool UseSpareEnable0 => this.Model.UseSpareEnable0;
        public bool SpareEnable0
        {
            get
            {
                return this.m_spareEnable0;
            }
            set
            {
                // The early return on an equal value skips both the notification and the state
                // detail swap below. With the initial false, assigning a model whose Enable0 is
                // false changes nothing.
                if (this.m_spareEnable0 == value) return;

                this.m_spareEnable0 = value;
                this.OnPropertyChanged(nameof(SpareEnable0));

                // Only the voltage RMS limiter reacts further. True selects its input mode formula
                // and state details. False restores the Nothing formula and the block's own
                // ATTACK_TIME and THRESHOLD details. Other limiter types only store the flag and
                // notify.
                if (this.Model is IPALVoltageRMSLimiter)
                {
                    this.ThresholdMath = value ? IPALVoltageRMSLimiter.InputModeForumula : MathematicalFormula.Nothing;
                    this.Model.AttackTime.UpdateStateDetails(value ? IPALVoltageRMSLimiter.InputModeAttacktimeSd : this.Model.GetStateDetails<double>(BaseLimiterProcessingBlock.StateDetailsEnum.ATTACK_TIME));
                    this.Model.Threshold.UpdateStateDetails(value ? IPALVoltageRMSLimiter.InputModeThresholdSd : this.Model.GetStateDetails<double>(BaseLimiterProcessingBlock.StateDetailsEnum.THRESHOLD));
                }
            }
        }

        /// <summary>
        /// The resource key is built from the model's runtime type name. For example, an
        /// IPALVoltageRMSLimiter model looks up "IPALVoltageRMSLimiter_SpareEnable0Label_true".
        /// </summary>
        public string SpareEnable0LabelTrue => LocalizationManager.GetResource<string>(Helper.LocalizationSource, this.Model.GetType().Name + "_SpareEnable0Label_true");
        public string SpareEnable0LabelFalse => LocalizationManager.GetResource<string>(Helper.LocalizationSource, this.Model.GetType().Name + "_SpareEnable0Label_false");
        /// <summary>
        /// A null minimum version on the model is replaced by FirmwareVersion.Empty, so bindings
        /// never see null.
        /// </summary>
        public FirmwareVersion SpareEnable0MinFwVersion => this.Model.SpareEnable0MinFwVersion ?? FirmwareVersion.Empty;

        public string Description => this.Model.Description;

        public bool ShowEnable
        {
            get
            {
                return this.m_ShowEnable;
            }
            set
            {
                if (this.m_ShowEnable == value) return;

                this.m_ShowEnable = value;
                this.OnPropertyChanged(nameof(ShowEnable));
            }
        }

        public IMathematicalFormula ThresholdMath
        {
            get
            {
                return this.m_thresholdMath;
            }

            set
            {
                // Compares references through the interface, so assigning the same formula
                // instance raises no notification.
                if (this.m_thresholdMath == value) return;

                this.m_thresholdMath = value;
                this.OnPropertyChanged(nameof(ThresholdMath));
            }
        }


        /// <summary>
        /// ShowEnable defaults to true, and the threshold formula starts as Nothing, which matches
        /// the spare flag's initial false.
        /// </summary>
        public IPALLimiterViewModel()
        {
            this.m_ShowEnable = true;
            this.m_thresholdMath = MathematicalFormula.Nothing;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            // Keeps the local flag in step with the model's Enable0. This overwrites any unapplied
            // spare flag edit.
            if (e.PropertyName == nameof(BaseIPALLimiter.Enable0))
            {
                this.SpareEnable0 = this.Model.Enable0;
            }
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Initial sync. For a voltage RMS limiter whose Enable0 is true, this already switches
            // to the input mode formula and state details.
            this.SpareEnable0 = this.Model.Enable0;
        }

        public void Reset()
        {
            this.Gain.Value = this.Model.Gain.EditableState;
            this.Enable.Value = this.Model.Enable.EditableState;
            this.Threshold.Value = this.Model.Threshold.EditableState;
            this.AttackTime.Value = this.Model.AttackTime.EditableState;
            this.ReleaseTime.Value = this.Model.ReleaseTime.EditableState;
            // The spare flag is reset like the components, by re-reading the model's Enable0.
            this.SpareEnable0 = this.Model.Enable0;
        }

        public bool ShouldApply()
        {
            // The last term adds the local flag: true when SpareEnable0 differs from the model's
            // Enable0, even if all five components are unchanged.
            return this.Gain.ShouldApply() ||
                this.Enable.ShouldApply() ||
                this.Threshold.ShouldApply() ||
                this.AttackTime.ShouldApply() ||
                this.ReleaseTime.ShouldApply() ||
                !(this.SpareEnable0 == this.Model.Enable0);
        }

        public void Apply()
        {
            this.Gain.Apply();
            this.Enable.Apply();
            this.Threshold.Apply();
            this.AttackTime.Apply();
            this.ReleaseTime.Apply();

            // Written after the component applies. If the model then reports an Enable0 change,
            // OnModelPropertyChanged assigns the same value, and the setter's early return makes
            // that a no-op.
            this.Model.Enable0 = this.SpareEnable0;
        }
    }
}
