/*
 * Keeps a speaker's electromechanical parameters and its Thiele-Small parameters in step, so that
 * editing either set recomputes the other. The electromechanical values, the derived electrical
 * values, the efficiency and the SPL are per-component view models fetched from the model, while
 * the Thiele-Small values and ElecticalRes are plain fields on this view model. A change to a
 * watched component's Value flows through CalculateFromElectroMecanical, and a change to a
 * Thiele-Small property flows through CalculateFromThieleSmall. Two flags stop each calculation
 * from re-entering the other while it is writing values. Apply, ShouldApply and Reset act on the
 * thirteen component view models in the same fixed order.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    /// <summary>
    /// T must be a BaseSpeaker because every component property below reads a matching member of
    /// Model.
    /// </summary>
    public class BaseSpeakerViewModel<T> : BaseBlockViewModel<T>, IViewModelCanApply where T : BaseSpeaker
    {
        /// <summary>
        /// Each getter asks ViewModelManager for the view model of the model's component on every
        /// read instead of caching it, so these properties are only usable once Model is assigned.
        /// </summary>
        public DoubleComponentWithApplyViewModel ElectricalCMES { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectricalCMES); } }
        public DoubleComponentWithApplyViewModel ElectricalLCES { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectricalLCES); } }
        public DoubleComponentWithApplyViewModel ElectricalRe { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectricalRe); } }
        public DoubleComponentWithApplyViewModel ElectroMechanicalBL { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectroMechanicalBL); } }
        public DoubleComponentWithApplyViewModel ElectroMechanicalCMS { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectroMechanicalCMS); } }
        public DoubleComponentWithApplyViewModel ElectroMechanicalMMS { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectroMechanicalMMS); } }
        public DoubleComponentWithApplyViewModel ElectroMechanicalRMS { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.ElectroMechanicalRMS); } }
        public DoubleComponentWithApplyViewModel Re { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.Re); } }
        public DoubleComponentWithApplyViewModel RefEff { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.RefEff); } }
        public DoubleComponentWithApplyViewModel RoMedium { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.RoMedium); } }
        public DoubleComponentWithApplyViewModel Sd { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.Sd); } }
        public DoubleComponentWithApplyViewModel SoundSpeed { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.SoundSpeed); } }
        public DoubleComponentWithApplyViewModel SPL { get { return ViewModelManager.GetViewModel<DoubleComponentWithApplyViewModel>(Model.SPL); } }

        /// <summary>
        /// Derived in CalculateElettrical as BL² / Rms; unlike the electrical components, this
        /// value is not applied or reset with the model.
        /// </summary>
        private double m_electricalRes;

        public double ElecticalRes
        {
            get { return m_electricalRes; }
            set
            {
                if (m_electricalRes.Equals(value))
                {
                    return;
                }
                m_electricalRes = value;
                OnPropertyChanged("ElecticalRes");
            }
        }

        /// <summary>
        /// Re-entrancy guards: while one calculation writes values that would trigger the other,
        /// the other sees its partner's flag and returns at once.
        /// </summary>
        private bool m_isUpdatingFromElectroMecanical;
        private bool m_isUpdatingFromThieleSmall;

        private double m_thieleSmallFs;

        public double ThieleSmallFS
        {
            get { return m_thieleSmallFs; }
            set
            {
                if (m_thieleSmallFs.Equals(value))
                {
                    return;
                }
                m_thieleSmallFs = value;
                OnPropertyChanged("ThieleSmallFS");
                // When this runs inside CalculateFromElectroMecanical, CalculateFromThieleSmall
                // returns straight away because the electromechanical flag is set.
                CalculateFromThieleSmall();
            }
        }

        private double m_thieleSmallQes;

        public double ThieleSmallQes
        {
            get { return m_thieleSmallQes; }
            set
            {
                if (m_thieleSmallQes.Equals(value))
                {
                    return;
                }
                m_thieleSmallQes = value;
                OnPropertyChanged("ThieleSmallQes");
                // Qts is Qms and Qes combined in parallel; with the constructor defaults, 6.5864 ×
                // 0.1882 / (6.5864 + 0.1882) ≈ 0.183.
                ThieleSmallQts = ThieleSmallQms * ThieleSmallQes / (ThieleSmallQms + ThieleSmallQes);
                CalculateFromThieleSmall();
            }
        }

        private double m_thieleSmallQts;

        public double ThieleSmallQts
        {
            get { return m_thieleSmallQts; }
            set
            {
                if (m_thieleSmallQts.Equals(value))
                {
                    return;
                }
                m_thieleSmallQts = value;
                // Setting Qts only stores and notifies; Qts is derived output and feeds no
                // calculation.
                OnPropertyChanged("ThieleSmallQts");
            }
        }

        private double m_thieleSmallQms;

        public double ThieleSmallQms
        {
            get { return m_thieleSmallQms; }
            set
            {
                if (m_thieleSmallQms.Equals(value))
                {
                    return;
                }
                m_thieleSmallQms = value;
                OnPropertyChanged("ThieleSmallQms");
                ThieleSmallQts = ThieleSmallQms * ThieleSmallQes / (ThieleSmallQms + ThieleSmallQes);
                CalculateFromThieleSmall();
            }
        }

        private double m_thieleSmallVas;

        public double ThieleSmallVas
        {
            get { return m_thieleSmallVas; }
            set
            {
                if (m_thieleSmallVas.Equals(value))
                {
                    return;
                }
                m_thieleSmallVas = value;
                OnPropertyChanged("ThieleSmallVas");
                CalculateFromThieleSmall();
            }
        }

        /// <summary>
        /// Found by walking up from the model in GetSafeModeProvider; it stays null if no ancestor
        /// provides one.
        /// </summary>
        public ISafeModeProvider SafeModeProvider { get; private set; }

        /// <summary>
        /// Seeds the Thiele-Small fields directly, bypassing the setters so that no calculation
        /// runs before a model exists; OnModelAssigned overwrites them from the model's values.
        /// </summary>
        public BaseSpeakerViewModel()
        {
            m_thieleSmallFs = 28.17;
            m_electricalRes = 25.9;
            m_thieleSmallQes = 0.1882;
            m_thieleSmallQts = 0.183;
            m_thieleSmallQms = 6.5864;
            m_thieleSmallVas = 0.2617;
        }

        /// <summary>
        /// Only a change of the component's Value triggers recalculation; other property
        /// notifications from the same components are ignored.
        /// </summary>
        private void RemoteableComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                CalculateFromElectroMecanical();
            }
        }

        /// <summary>
        /// Derived classes override this to make Apply report pending changes to the safe-mode
        /// component first.
        /// </summary>
        protected virtual bool CheckSafeModeOnApply => false;

        /// <summary>
        /// True when at least one of the thirteen component view models reports a pending change.
        /// </summary>
        public virtual bool ShouldApply()
        {
            return ElectricalCMES.ShouldApply()
                || ElectricalLCES.ShouldApply()
                || ElectricalRe.ShouldApply()
                || ElectroMechanicalBL.ShouldApply()
                || ElectroMechanicalCMS.ShouldApply()
                | ElectroMechanicalMMS.ShouldApply()
                || ElectroMechanicalRMS.ShouldApply()
                || Re.ShouldApply()
                || RefEff.ShouldApply()
                || RoMedium.ShouldApply()
                || Sd.ShouldApply()
                || SoundSpeed.ShouldApply()
                || SPL.ShouldApply();
        }

        public virtual void Apply()
        {
            // EditableState is set before any component applies, so it records whether changes
            // were pending at that moment.
            if (CheckSafeModeOnApply && SafeModeProvider != null)
            {
                SafeModeProvider.SafeMode.EditableState = ShouldApply();
            }
            ElectricalCMES.Apply();
            ElectricalLCES.Apply();
            ElectricalRe.Apply();
            ElectroMechanicalBL.Apply();
            ElectroMechanicalCMS.Apply();
            ElectroMechanicalMMS.Apply();
            ElectroMechanicalRMS.Apply();
            Re.Apply();
            RefEff.Apply();
            RoMedium.Apply();
            Sd.Apply();
            SoundSpeed.Apply();
            SPL.Apply();
        }

        /// <summary>
        /// Copies each model component's EditableState back into its view model's Value, discarding
        /// unapplied edits.
        /// </summary>
        public virtual void Reset()
        {
            ElectricalCMES.Value = Model.ElectricalCMES.EditableState;
            ElectricalLCES.Value = Model.ElectricalLCES.EditableState;
            ElectricalRe.Value = Model.ElectricalRe.EditableState;
            ElectroMechanicalBL.Value = Model.ElectroMechanicalBL.EditableState;
            ElectroMechanicalCMS.Value = Model.ElectroMechanicalCMS.EditableState;
            ElectroMechanicalMMS.Value = Model.ElectroMechanicalMMS.EditableState;
            ElectroMechanicalRMS.Value = Model.ElectroMechanicalRMS.EditableState;
            Re.Value = Model.Re.EditableState;
            RefEff.Value = Model.RefEff.EditableState;
            RoMedium.Value = Model.RoMedium.EditableState;
            Sd.Value = Model.Sd.EditableState;
            SoundSpeed.Value = Model.SoundSpeed.EditableState;
            SPL.Value = Model.SPL.EditableState;
        }

        /// <summary>
        /// The watched components are the electromechanical inputs plus Re, RoMedium, Sd and
        /// SoundSpeed; the derived electrical, RefEff and SPL components are not watched, so
        /// writing them triggers nothing.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            GetSafeModeProvider();

            ElectroMechanicalBL.PropertyChanged += RemoteableComponent_PropertyChanged;
            ElectroMechanicalCMS.PropertyChanged += RemoteableComponent_PropertyChanged;
            ElectroMechanicalMMS.PropertyChanged += RemoteableComponent_PropertyChanged;
            ElectroMechanicalRMS.PropertyChanged += RemoteableComponent_PropertyChanged;
            Re.PropertyChanged += RemoteableComponent_PropertyChanged;
            RoMedium.PropertyChanged += RemoteableComponent_PropertyChanged;
            Sd.PropertyChanged += RemoteableComponent_PropertyChanged;
            SoundSpeed.PropertyChanged += RemoteableComponent_PropertyChanged;
            // Runs once so the Thiele-Small fields and derived values reflect the newly assigned
            // model instead of the constructor defaults.
            CalculateFromElectroMecanical();
        }

        /// <summary>
        /// Null entries are skipped.
        /// </summary>
        private void removePropertyChanged(params INotifyPropertyChanged[] elements)
        {
            foreach (INotifyPropertyChanged element in elements)
            {
                if (element != null)
                {
                    element.PropertyChanged -= RemoteableComponent_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Unsubscribes the same eight components that OnModelAssigned subscribed before the base
        /// disposes them.
        /// </summary>
        protected override void DisposeComponents()
        {
            removePropertyChanged(
                ElectroMechanicalBL, ElectroMechanicalCMS, ElectroMechanicalMMS, ElectroMechanicalRMS, Re, RoMedium, Sd, SoundSpeed);
            base.DisposeComponents();
        }

        public void GetSafeModeProvider()
        {
            if (Model == null)
                return;
            SafeModeProvider = Model.FindParent<ISafeModeProvider>();
        }

        /// <summary>
        /// Computes the reference efficiency from ρ, BL, Sd, c, Re and Mms, then writes it both as
        /// a percentage and as a level in dB.
        /// </summary>
        public void CalculateEfficiency()
        {
            var bl2 = Math.Pow(ElectroMechanicalBL.Value, 2);
            var sd2 = Math.Pow(Sd.Value, 2);
            var mms2 = Math.Pow(ElectroMechanicalMMS.Value, 2);

            // Uses plain double arithmetic, so a zero SoundSpeed, Re or Mms gives Infinity or NaN
            // rather than an exception.
            var eff = (RoMedium.Value * bl2 * sd2) / (2 * Math.PI * SoundSpeed.Value * Re.Value * mms2);

            // For eff = 0.01: SPL = 10 × (−2) + 112.1 = 92.1, and RefEff = 1. A zero eff gives
            // −Infinity and a negative one gives NaN.
            SPL.Value = 10 * Math.Log10(eff) + 112.1;
            RefEff.Value = 100 * eff;
        }

        /// <summary>
        /// Maps the mechanical side to its electrical equivalent: Mms / BL² goes to ElectricalCMES,
        /// Cms × BL² goes to ElectricalLCES, and Re is copied across.
        /// </summary>
        public void CalculateElettrical()
        {
            var bl2 = Math.Pow(ElectroMechanicalBL.Value, 2);
            ElectricalCMES.Value = ElectroMechanicalMMS.Value / bl2;
            ElecticalRes = bl2 / ElectroMechanicalRMS.Value;
            ElectricalLCES.Value = ElectroMechanicalCMS.Value * bl2;
            ElectricalRe.Value = Re.Value;
        }

        /// <summary>
        /// Derives Fs, Qes, Qms, Qts and Vas from the electromechanical values, then refreshes
        /// efficiency and SPL.
        /// </summary>
        public void CalculateFromElectroMecanical()
        {
            // Skipped while CalculateFromThieleSmall is writing electromechanical components,
            // whose Value changes may reach this method through
            // RemoteableComponent_PropertyChanged.
            if (m_isUpdatingFromThieleSmall)
                return;

            m_isUpdatingFromElectroMecanical = true;

            var sd2 = Math.Pow(Sd.Value, 2);
            var soundSpeed2 = Math.Pow(SoundSpeed.Value, 2);

            CalculateElettrical();

            // Fs = 1 / (2π√(Mms·Cms)); for Mms = 0.01 and Cms = 0.001 the root is about 0.00316,
            // giving Fs ≈ 50.3.
            ThieleSmallFS = 1 / (2 * Math.PI * Math.Pow(ElectroMechanicalMMS.Value * ElectroMechanicalCMS.Value, 0.5));
            var omega = 2 * Math.PI * ThieleSmallFS;
            // Needs ElectricalCMES and ElecticalRes, which is why CalculateElettrical runs before
            // these lines.
            ThieleSmallQes = omega * ElectricalCMES.Value * Re.Value;
            ThieleSmallQms = omega * ElectricalCMES.Value * ElecticalRes;
            // Recomputed here as well, because the Qes and Qms setters above may compute Qts
            // before both new values are in place.
            ThieleSmallQts = ThieleSmallQms * ThieleSmallQes / (ThieleSmallQms + ThieleSmallQes);
            ThieleSmallVas = RoMedium.Value * soundSpeed2 * sd2 / (Math.Pow(omega, 2) * ElectroMechanicalMMS.Value);

            CalculateEfficiency();

            m_isUpdatingFromElectroMecanical = false;
        }

        /// <summary>
        /// Inverse of CalculateFromElectroMecanical: rebuilds Mms, Cms, Rms and BL from Fs, Vas,
        /// Qms and Qes, using the current Sd, SoundSpeed, RoMedium and Re.
        /// </summary>
        public void CalculateFromThieleSmall()
        {
            if (m_isUpdatingFromElectroMecanical)
                return;

            m_isUpdatingFromThieleSmall = true;

            var sd2 = Math.Pow(Sd.Value, 2);
            var soundSpeed2 = Math.Pow(SoundSpeed.Value, 2);

            var omega = 2 * Math.PI * ThieleSmallFS;
            // Mms comes from Vas, so it must be set before Cms, Rms and BL, which all depend on
            // it.
            ElectroMechanicalMMS.Value = RoMedium.Value * soundSpeed2 * sd2 / (Math.Pow(omega, 2) * ThieleSmallVas);
            // Same relation as Fs = 1 / (2π√(Mms·Cms)), solved for Cms.
            ElectroMechanicalCMS.Value = 1 / (Math.Pow(2 * Math.PI, 2) * Math.Pow(ThieleSmallFS, 2) * ElectroMechanicalMMS.Value);
            var wMms = omega * ElectroMechanicalMMS.Value;
            ElectroMechanicalRMS.Value = wMms / ThieleSmallQms;
            // From Qes = ω·Mms·Re / BL², so BL = √(ω·Mms·Re / Qes); a negative radicand gives NaN.
            ElectroMechanicalBL.Value = Math.Pow(wMms * Re.Value / ThieleSmallQes, 0.5);

            CalculateElettrical();
            CalculateEfficiency();

            // The flag is cleared only after the electrical and efficiency values are written, so
            // none of those writes can start the reverse calculation.
            m_isUpdatingFromThieleSmall = false;
        }
    }
}
