/*
 * Builds the preset locking rows from the model's speakers and keeps the five column flags in step
 * with them. SetSpeakerData runs when the model is assigned and when the entity raises "Speakers"
 * or "WayVisibility". It detaches the row handlers, clears and refills the row list, reattaches
 * the handlers and recomputes every column flag. After that, a change raised by a single row
 * recomputes only the flag with the same name. Disposal detaches the handlers before it disposes
 * the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;

// ReSharper disable ExplicitCallerInfoArgument

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Preset locking table: one row per speaker with a visible way. Each optional column shows
    /// when at least one row needs it.
    /// </summary>
    [Export]
    public class PresetLockingViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        #region members

        private bool m_showCurrentLimiterColumn;
        private bool m_showDampingColumn;
        private bool m_showDynamicEqColumn;
        private bool m_showSpeakerEqLockColumn;
        private bool m_showTruePowerLimiterColumn;
        /// <summary>
        /// Backing store for the rows; only SetSpeakerData adds or clears items, and bindings see
        /// them through SpeakersBindable.
        /// </summary>
        private readonly ThreadSafeObservableCollection<SpeakerLockingViewModel> m_speakers;

        #endregion

        #region IFlexaTabViewModel

        public string Description => LocalizationManager.GetResource<string>(TextKeysFlexa.PresetLockingTooltip);

        #endregion


        #region IAlarmViewModelBase

        public bool IsInAlarm => false;

        #endregion

        #region properties

        /// <summary>
        /// Created once in the constructor, so the reference never changes while the rows behind it
        /// are rebuilt.
        /// </summary>
        public IReadOnlyBindableList<SpeakerLockingViewModel> SpeakersBindable { get; }

        private List<string> LockedComponents { get; }

        public bool ShowCurrentLimiterColumn
        {
            get { return m_showCurrentLimiterColumn; }
            private set
            {
                // The early return keeps repeated recomputes with an unchanged result from raising
                // a change notification; the other four flags follow the same pattern.
                if (m_showCurrentLimiterColumn == value)
                    return;

                m_showCurrentLimiterColumn = value;
                NotifyOfPropertyChange(nameof(ShowCurrentLimiterColumn));
            }
        }

        public bool ShowDynamicEqColumn
        {
            get { return m_showDynamicEqColumn; }
            private set
            {
                if (m_showDynamicEqColumn == value)
                    return;

                m_showDynamicEqColumn = value;
                NotifyOfPropertyChange(nameof(ShowDynamicEqColumn));
            }
        }

        public bool ShowDampingColumn
        {
            get { return m_showDampingColumn; }
            private set
            {
                if (m_showDampingColumn == value)
                    return;

                m_showDampingColumn = value;
                NotifyOfPropertyChange(nameof(ShowDampingColumn));
            }
        }

        public bool ShowTruePowerLimiterColumn
        {
            get { return m_showTruePowerLimiterColumn; }
            private set
            {
                if (m_showTruePowerLimiterColumn == value)
                    return;
                m_showTruePowerLimiterColumn = value;
                NotifyOfPropertyChange(nameof(ShowTruePowerLimiterColumn));
            }
        }

        public bool ShowSpeakerEqLockColumn
        {
            get { return m_showSpeakerEqLockColumn; }
            private set
            {
                if (m_showSpeakerEqLockColumn == value)
                    return;

                m_showSpeakerEqLockColumn = value;
                NotifyOfPropertyChange(nameof(ShowSpeakerEqLockColumn));
            }
        }

        #endregion

        public PresetLockingViewModel()
        {
            m_speakers = new ThreadSafeObservableCollection<SpeakerLockingViewModel>();
            // The cast selects the IObservableCollection interface so AsReadOnlyBindable can wrap
            // m_speakers for binding.
            SpeakersBindable = ((IObservableCollection<SpeakerLockingViewModel>)m_speakers).AsReadOnlyBindable();
            LockedComponents = new List<string>();
        }

        #region methods

        /// <summary>
        /// Rows raise changes under the same property names as this class, so the name picks which
        /// column flag to recompute. SupportsSpeakerEq maps to the speaker-eq column.
        /// </summary>
        private void speakerLockingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: a row raising ShowDampingColumn makes this class scan every row again with
            // Any and set its own ShowDampingColumn. Names not listed here are ignored.
            switch (e.PropertyName)
            {
                case nameof(ShowCurrentLimiterColumn):
                    UpdateShowCurrentLimiterColumn();
                    break;
                case nameof(ShowTruePowerLimiterColumn):
                    UpdateShowTruePowerLimiterColumn();
                    break;
                case nameof(ShowDampingColumn):
                    UpdateShowDampingColumn();
                    break;
                case nameof(ShowDynamicEqColumn):
                    UpdateShowDynamicEqColumn();
                    break;
                case nameof(SpeakerLockingViewModel.SupportsSpeakerEq):
                    UpdateShowSpeakerEqLockColumn();
                    break;
            }
        }

        /// <summary>
        /// Any other property name goes only to the base handler and leaves the rows as they are.
        /// </summary>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
            if (e.PropertyName == "Speakers"
                || e.PropertyName == "WayVisibility")
            {
                SetSpeakerData();
            }
        }

        /// <summary>
        /// Removing before adding keeps a row from getting the handler twice.
        /// </summary>
        private void attachEvents()
        {
            // Runs over the current contents of m_speakers, so it must come after the list is
            // refilled.
            foreach (SpeakerLockingViewModel speakerLockingViewModel in m_speakers)
            {
                DisposablePropertyChangedBase disposablePropertyChangedBase = speakerLockingViewModel;
                disposablePropertyChangedBase.PropertyChanged -= speakerLockingViewModel_PropertyChanged;
                disposablePropertyChangedBase.PropertyChanged += speakerLockingViewModel_PropertyChanged;
            }
        }

        private void detachEvents()
        {
            // This only reaches rows still in m_speakers, which is why callers detach before the
            // list is cleared.
            foreach (SpeakerLockingViewModel speakerLockingViewModel in m_speakers)
                speakerLockingViewModel.PropertyChanged -= speakerLockingViewModel_PropertyChanged;
        }

        protected override void DisposeManagedResources()
        {
            // Detaching first means a row that raises a change while it is being disposed no
            // longer reaches the column updates.
            detachEvents();

            foreach (SpeakerLockingViewModel speakerLockingViewModel in m_speakers)
                speakerLockingViewModel.Dispose();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// First build of the rows; until a model is assigned, the list is empty and all flags stay
        /// false.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            SetSpeakerData();
        }

        /// <summary>
        /// Handlers are detached before the clear, so rows that are removed stop updating the
        /// columns. Each row's ways are set before it is added.
        /// </summary>
        public void SetSpeakerData()
        {
            detachEvents();

            // Clear runs even when Model is null, so a missing model leaves no rows from an
            // earlier build.
            m_speakers.Clear();

            DalroVio.Audio.Models.Flexa.Flexa flexa = Model;
            // With a null model the loop is skipped, the list stays empty and every Update call
            // below sets its flag to false.
            if (flexa != null)
            {
                foreach (Speaker speaker in flexa.Speakers)
                {
                    // Example: a speaker whose three ways are all hidden gets no row, while one
                    // with a single visible way gets one.
                    if (speaker.Ways.Count(x => x.State.IsVisible) <= 0)
                        continue;

                    // A speaker for which the manager returns no view model is skipped without a
                    // row.
                    SpeakerLockingViewModel vm = ViewModelManager.GetViewModel<SpeakerLockingViewModel>(speaker);

                    if (vm != null)
                    {
                        // Ways are filled in before Add, so the row already holds its way data
                        // when it appears in the bound list.
                        vm.SetWaysDetails();
                        m_speakers.Add(vm);
                    }
                }
            }

            attachEvents();

            // Raised under the name "Speakers"; the bound list property is SpeakersBindable.
            NotifyOfPropertyChange("Speakers");

            // With no rows, every column flag ends up false.
            UpdateShowTruePowerLimiterColumn();
            // Each flag is recomputed on its own from the new rows, so the order of these calls
            // does not change the results.
            UpdateShowCurrentLimiterColumn();
            UpdateShowDampingColumn();
            UpdateShowSpeakerEqLockColumn();
            UpdateShowDynamicEqColumn();
        }

        public void UpdateShowCurrentLimiterColumn()
        {
            // Example: rows with flags false, true and false give true; no rows gives false.
            ShowCurrentLimiterColumn = m_speakers.Any(x => x.ShowCurrentLimiterColumn);
        }

        public void UpdateShowDampingColumn()
        {
            ShowDampingColumn = m_speakers.Any(x => x.ShowDampingColumn);
        }

        public void UpdateShowDynamicEqColumn()
        {
            ShowDynamicEqColumn = m_speakers.Any(x => x.ShowDynamicEqColumn);
        }

        public void UpdateShowSpeakerEqLockColumn()
        {
            // This column uses the rows' SupportsSpeakerEq rather than a Show flag, in line with
            // the switch in speakerLockingViewModel_PropertyChanged.
            ShowSpeakerEqLockColumn = m_speakers.Any(x => x.SupportsSpeakerEq);
        }

        public void UpdateShowTruePowerLimiterColumn()
        {
            ShowTruePowerLimiterColumn = m_speakers.Any(x => x.ShowTruePowerLimiterColumn);
        }

        #endregion methods
    }
}
