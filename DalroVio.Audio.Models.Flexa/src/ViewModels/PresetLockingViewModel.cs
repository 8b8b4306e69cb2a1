/*
 * Builds a per-speaker grid for preset locking and decides which optional columns the grid shows.
 * SetSpeakerData fills the list with one SpeakerLockingViewModel for each speaker that has at
 * least one visible way. It runs when a model is assigned and whenever the entity's Speakers or
 * WayVisibility property changes. Each column flag is the OR of the matching flag over the listed
 * speakers. The flags are recomputed after every rebuild and also whenever a listed speaker raises
 * a change for one of those flags. Handlers on the child view models are detached before the list
 * is cleared or disposed and attached again after a rebuild.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.Interfaces;
using System.ComponentModel.Composition;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Common.Collections;
using DalroVio.Audio.Common;
using Extensions = DalroVio.MVVM.Collections.IObservableListExtensions;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Models.Flexa.Resources;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Collections;
using DalroVio.Globalization;
using DalroVio.MVVM;

using DalroVio.Collections.Threading;
#endregion

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// ViewModel for the <see cref="PresetLockingView"/>
    /// <para>User interface to define per LOCATION which parameters to apply and which to leave out.</para>
    /// </summary>
    [Export]
    public class PresetLockingViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Initializes class and creates <see cref="PresetLockingViewModel"/> instance.
        /// </summary>
        public PresetLockingViewModel()
            : base()
        {
            // Backing list for the speaker rows; bindings reach it only through the read-only
            // SpeakersBindable wrapper.
            m_speakers = new ThreadSafeObservableCollection<SpeakerLockingViewModel>();
            SpeakersBindable = Extensions.AsReadOnlyBindable(m_speakers);
            // Starts as an empty list.
            LockedComponents = new List<string>();
        }

        #endregion

        #region VARIABLES

        /// <summary>
        /// Backing fields for the aggregated column flags; only the Update* methods assign them,
        /// through the private setters.
        /// </summary>
        private bool m_showCurrentLimiterColumn;
        private bool m_showDampingColumn;
        private bool m_showDynamicEqColumn;
        private bool m_showSpeakerEqLockColumn;
        private bool m_showTruePowerLimiterColumn;
        /// <summary>
        /// Holds the row view models that SetSpeakerData rebuilds and that attachEvents and
        /// detachEvents walk.
        /// </summary>
        private readonly ThreadSafeObservableCollection<SpeakerLockingViewModel> m_speakers;

        #endregion


        #region IFlexaViewModel Implementation


        public object DisplayImage
        {
            get
            {
                return DalroVio.Audio.Models.Flexa.Resources.Resources.BRUSH_LockTab;
            }
        }

        public string Description
        {
            get
            {
                // The localized tooltip text is looked up again on every read.
                return LocalizationManager.GetResource<string>(TextKeys.Instance.PresetLockingTooltip);
            }
        }
        /// <summary>
        /// Is Device page in alarm
        /// </summary>
        public bool IsInAlarm
        {
            get
            {
                // This tab never reports an alarm.
                return false;
            }
        }
        #endregion  

        #region PROPERTIES

        /// <summary>
        /// Read-only view of m_speakers that bound views can observe but not change.
        /// </summary>
        public IReadOnlyBindableList<SpeakerLockingViewModel> SpeakersBindable { get; }
        private List<string> LockedComponents { get; }

        /// <summary>
        /// The private setter raises a notification only when the value actually changes, so
        /// repeated recomputation with the same result stays silent.
        /// </summary>
        public bool ShowCurrentLimiterColumn
        {
            get { return m_showCurrentLimiterColumn; }
            private set
            {
                if (m_showCurrentLimiterColumn == value)
                {
                    return;
                }
                m_showCurrentLimiterColumn = value;
                NotifyOfPropertyChange(() => ShowCurrentLimiterColumn);
            }
        }

        public bool ShowDynamicEqColumn
        {
            get { return m_showDynamicEqColumn; }
            private set
            {
                if (m_showDynamicEqColumn == value)
                {
                    return;
                }
                m_showDynamicEqColumn = value;
                NotifyOfPropertyChange(() => ShowDynamicEqColumn);
            }
        }

        public bool ShowDampingColumn
        {
            get { return m_showDampingColumn; }
            private set
            {
                if (m_showDampingColumn == value)
                {
                    return;
                }
                m_showDampingColumn = value;
                NotifyOfPropertyChange(() => ShowDampingColumn);
            }
        }

        public bool ShowTruePowerLimiterColumn
        {
            get { return m_showTruePowerLimiterColumn; }
            private set
            {
                if (m_showTruePowerLimiterColumn == value)
                {
                    return;
                }
                m_showTruePowerLimiterColumn = value;
                NotifyOfPropertyChange(() => ShowTruePowerLimiterColumn);
            }
        }

		public bool ShowSpeakerEqLockColumn
		{
			get { return m_showSpeakerEqLockColumn; }
			private set
			{
				if (m_showSpeakerEqLockColumn == value)
				{
					return;
				}
				m_showSpeakerEqLockColumn = value;
				NotifyOfPropertyChange(() => ShowSpeakerEqLockColumn);
			}
		}

		#endregion

		#region EVENT HANDLERS

		/// <summary>
		/// Maps a flag change on one speaker row to a recomputation of the matching aggregated
		/// flag; all other property names are ignored.
		/// </summary>
		private void speakerLockingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowCurrentLimiterColumn":
                    UpdateShowCurrentLimiterColumn();
                    break;
                case "ShowTruePowerLimiterColumn":
                    UpdateShowTruePowerLimiterColumn();
                    break;
                case "ShowDampingColumn":
                    UpdateShowDampingColumn();
                    break;
                case "ShowDynamicEqColumn":
                    UpdateShowDynamicEqColumn();
                    break;
                // The speaker-EQ column is driven by the rows' SupportsSpeakerEq property, not by
                // a property named after the column.
                case "SupportsSpeakerEq":
                    UpdateShowSpeakerEqLockColumn();
                    break;
            }
        }

        /// <summary>
        /// Handles on entity property changed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/></param>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
            // Only these two entity properties trigger a rebuild of the rows and flags.
            if (e.PropertyName == "Speakers" || e.PropertyName == "WayVisibility")
            {
                SetSpeakerData();
            }            
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Removing the handler before adding it means each row holds at most one subscription,
        /// even if a row is attached more than once.
        /// </summary>
        private void attachEvents()
        {
            foreach (var speakerLockingViewModel in m_speakers)
            {
                // Each row must derive from DisposablePropertyChangedBase, because the
                // subscription goes through that type's PropertyChanged event.
                var disposable = (DisposablePropertyChangedBase)speakerLockingViewModel;
                disposable.PropertyChanged -= speakerLockingViewModel_PropertyChanged;
                disposable.PropertyChanged += speakerLockingViewModel_PropertyChanged;
            }

        }

        /// <summary>
        /// Must run before the list is cleared or disposed, so old rows stop calling back into this
        /// view model.
        /// </summary>
        private void detachEvents()
        {
            foreach (var speakerLockingViewModel in m_speakers)
            {
                ((DisposablePropertyChangedBase)speakerLockingViewModel).PropertyChanged -= speakerLockingViewModel_PropertyChanged;
            }
        }
        #endregion

        #region IDISPOSABLE OVERRIDES

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Detaching first means that rows raising events while they are disposed no longer
            // reach the handler.
            detachEvents();

            foreach (var speaker in m_speakers)
            {
                speaker.Dispose();
            }
            
            base.DisposeManagedResources();
        }

        #endregion

        #region VIEWMODEL BASE OVERRIDES

        /// <summary>
        /// Refreshes all bindable properties.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Builds the rows once the model is available.
            SetSpeakerData();
        }

        /// <summary>
        /// Sets speaker data.
        /// </summary>
        public void SetSpeakerData()
        {
            // Unsubscribes from the current rows before they are removed from the list.
            detachEvents();

            // The list is emptied even when Model is null; in that case no rows are added and
            // every column flag becomes false.
            m_speakers.Clear();
            var flexa = Model;
            if (flexa != null)
            {
                foreach (var speaker in flexa.Speakers)
                {
                    //display only speakers with at least one way visible
                    if (speaker.Ways.Count(x => x.State.IsVisible) > 0)
                    {
                        SpeakerLockingViewModel speakerModel;
                        // Speakers that resolve to no view model are left out without error.
                        speakerModel = ViewModelManager.GetViewModel<SpeakerLockingViewModel>(speaker);
                        
                        if (speakerModel != null)
                        {
                            // Ways details are set on the row before it is added to the list.
                            speakerModel.SetWaysDetails();
                            m_speakers.Add(speakerModel);
                        }
                    }
                }
            }
            // Only rows that are now in the list get the handler.
            attachEvents();

            NotifyOfPropertyChange("Speakers");
            // Every flag is recomputed here, because the set of rows may have changed even if no
            // row raised a flag change.
            UpdateShowTruePowerLimiterColumn();
            UpdateShowCurrentLimiterColumn();
            UpdateShowDampingColumn();
			UpdateShowSpeakerEqLockColumn();
            UpdateShowDynamicEqColumn();
        }

        public void UpdateShowCurrentLimiterColumn()
        {
            // Any over the rows: the column shows if at least one listed speaker needs it; for
            // example, rows with flags false, true, false give true, and an empty list gives
            // false.
            ShowCurrentLimiterColumn = m_speakers.Any(x => x.ShowCurrentLimiterColumn);
        }
        public void UpdateShowDampingColumn()
        {
            ShowDampingColumn = m_speakers.Any(x => x.ShowDampingColumn);

        }
        public void UpdateShowDynamicEqColumn()
        {
            // Like the other column flags, this is true when at least one listed speaker shows the
            // column and false when the list is empty.
            ShowDynamicEqColumn = m_speakers.Any(x => x.ShowDynamicEqColumn);

        }
        public void UpdateShowSpeakerEqLockColumn()
        {
            // The speaker-EQ lock column appears when at least one listed speaker supports speaker
            // EQ.
            ShowSpeakerEqLockColumn = m_speakers.Any(x => x.SupportsSpeakerEq);
        }
        public void UpdateShowTruePowerLimiterColumn()
        {
            ShowTruePowerLimiterColumn = m_speakers.Any(x => x.ShowTruePowerLimiterColumn);
        }
        #endregion
    }
}
