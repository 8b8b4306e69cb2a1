/*
 * Exposes lock areas for a way's processing blocks, plus flags that say whether the current
 * limiter, damping, dynamic EQ and true power limiter are available for the assigned way. Each
 * Update method needs the model to be a Way. It sets its flag when the way's root entity is null
 * or its model implements the matching support interface, and the way itself allows the feature.
 * The change handlers recompute a flag whenever the matching way component reports a new
 * EditableState. DisposeComponents detaches those handlers.
 */
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Audio.Models.Flexa.Interfaces;
using System.ComponentModel;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Windows.ViewModels;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class WayLockingsViewModel : WayViewModel
    {
        #region Properties

        /// <summary>
        /// DisposeComponents disposes each of these lock areas; every one except DynamicEqLock is
        /// disposed without a null check, so it must be set before disposal.
        /// </summary>
        public SupportLockProcessAreaUI EqualizerLock { get; set; }
        public SupportLockProcessAreaUI DampingControlLock { get; set; }
        public SupportLockProcessAreaUI VoltageLimiterLock { get; set; }
        public SupportLockProcessAreaUI PeakLimiterLock { get; set; }
        public SupportLockProcessAreaUI ClipLimiterLock { get; set; }
        public SupportLockProcessAreaUI PowerLimiterLock { get; set; }
        public SupportLockProcessAreaUI CurrentLimiterLock { get; set; }
        public SupportLockProcessAreaUI DynamicEqLock { get; set; }

        private bool m_supportsCurrentLimiter;
        /// <summary>
        /// The private setter raises PropertyChanged only on an actual change, so repeated updates
        /// with the same result notify nobody; only UpdateSupportsCurrentLimiter assigns it.
        /// </summary>
        public bool SupportsCurrentLimiter 
        { 
            get { return m_supportsCurrentLimiter; }
            private set
            {
                if (m_supportsCurrentLimiter == value) return;
                m_supportsCurrentLimiter = value;
                OnPropertyChanged(nameof(SupportsCurrentLimiter));
            }
        }

        private bool m_supportsDynamicEq;
        public bool SupportsDynamicEq
        {
            get { return m_supportsDynamicEq; }
            private set
            {
                if (m_supportsDynamicEq == value) return;
                m_supportsDynamicEq = value;
                OnPropertyChanged(nameof(SupportsDynamicEq));
            }
        }

        private bool m_supportsDamping;
        public bool SupportsDamping
        {
            get { return m_supportsDamping; }
            private set
            {
                if (m_supportsDamping == value) return;
                m_supportsDamping = value;
                OnPropertyChanged(nameof(SupportsDamping));
            }
        }

        private bool m_supportsTruePowerLimiter;
        public bool SupportsTruePowerLimiter
        {
            get { return m_supportsTruePowerLimiter; }
            private set
            {
                if (m_supportsTruePowerLimiter == value) return;
                m_supportsTruePowerLimiter = value;
                OnPropertyChanged(nameof(SupportsTruePowerLimiter));
            }
        }

        #endregion

        #region Events

        private void SupportsCurrentLimiter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof on the generic base member yields "EditableState", so every other property
            // change on the component is ignored.
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Base.RemoteableComponent<bool>.EditableState))
                 UpdateSupportsCurrentLimiter();
        }

        private void SupportsTruePowerLimiter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Base.RemoteableComponent<bool>.EditableState))
                UpdateSupportsTruePowerLimiter();
        }

        private void SupportsDamping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Base.RemoteableComponent<bool>.EditableState))
                UpdateSupportsDamping();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The lock areas are disposed and the handlers detached before the base class disposes its
        /// own components.
        /// </summary>
        protected override void DisposeComponents()
        {
            EqualizerLock.Dispose();
            DampingControlLock.Dispose();
            VoltageLimiterLock.Dispose();
            PeakLimiterLock.Dispose();
            ClipLimiterLock.Dispose();
            PowerLimiterLock.Dispose();
            CurrentLimiterLock.Dispose();
            // DynamicEqLock may be null, unlike the other locks, hence the null-conditional call.
            DynamicEqLock?.Dispose();
            // Handlers are detached only when the model is a Way; with any other model nothing is
            // unsubscribed.
            if (Model is Way way)
            {
                way.SupportsTruePowerLimiter.PropertyChanged -= SupportsTruePowerLimiter_PropertyChanged;
                way.SupportsCurrentLimiter.PropertyChanged -= SupportsCurrentLimiter_PropertyChanged;
                way.SupportsDamping.PropertyChanged -= SupportsDamping_PropertyChanged;
            }
            base.DisposeComponents();
        }

        public void UpdateSupportsCurrentLimiter()
        {
            // A non-Way model leaves the flag at its previous value rather than clearing it.
            if (!(Model is Way way)) return;

            var flexa = way.RootEntity;
            // With no root entity and EditableState true the result is true; a root whose model
            // lacks ISupportCurrentLimiter gives false whatever the editable state.
            SupportsCurrentLimiter = (flexa is null || flexa.Model is ISupportCurrentLimiter) && way.SupportsCurrentLimiter.EditableState;
        }

        public void UpdateSupportsDamping()
        {
            if (!(Model is Way way)) return;

            var flexa = way.RootEntity;
            SupportsDamping = (flexa is null || flexa.Model is ISupportDampingControl) && way.SupportsDamping.EditableState;
        }

        public void UpdateSupportsDynamicEq()
        {
            if (!(Model is Way way)) return;

            var flexa = way.RootEntity;
            // Unlike the other flags, this one depends on the way having a DynamicEq object, not
            // on an editable state, and no handler here recomputes it.
            SupportsDynamicEq = (flexa is null || flexa.Model is ISupportDynamicEq) && way.DynamicEq != null;
        }

        public void UpdateSupportsTruePowerLimiter()
        {
            if (!(Model is Way way)) return;

            var flexa = way.RootEntity;
            SupportsTruePowerLimiter = (flexa is null || flexa.Model is ISupportTruePowerLimiter) && way.SupportsTruePowerLimiter.EditableState;
        }

        #endregion
    }
}
