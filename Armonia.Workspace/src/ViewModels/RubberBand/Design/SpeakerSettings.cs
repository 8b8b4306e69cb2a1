/*
 * Edits the mono, stereo and multichannel source of the speakers selected in the workspace, as a
 * panel that supports only the DesignAdd state. While the panel is active it listens to the
 * workspace's selected-speakers collection, and on each change it rebuilds its speaker list. It
 * shows itself only when at least one item is selected, every selected item is a speaker and the
 * workspace is in install mode. It then marks each source kind on which the speakers disagree and
 * shows that kind with no value (null); a kind they share shows the shared value. Picking a value
 * in one of the lists writes it to all the selected speakers and clears that kind's mismatch flag.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Collections.Specialized;

using Armonia.Workspace.States.Design;
using Armonia.UI;

using DalroVio.Entities.Enums;
using DalroVio.Audio.Windows.Speakers;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
    public class SpeakerSettings : BaseRubberBand
    {
        #region FIELDS
        private bool                            m_showSpeaker;
        /// <summary>
        /// Speakers taken from the selection by selectionChanged; the public selection handlers
        /// write to exactly these speakers, so the list must be rebuilt whenever the workspace
        /// selection changes.
        /// </summary>
        private List<ISpeaker>                  m_selectedSpeakers;
        private List<SpeakerMonoSourceEnum>     m_monoSources;
        private List<SpeakerStereoSourceEnum>   m_stereoSources;
        private List<int>                       m_multiChSources;

        /// <summary>
        /// Null means there is no single value to show, for example because the selected speakers
        /// disagree on that source.
        /// </summary>
        private SpeakerMonoSourceEnum?          m_selectedMonoSource;
        private SpeakerStereoSourceEnum?        m_selectedStereoSource;
        private int?                            m_selectedMultiChSource;

        /// <summary>
        /// True when at least two selected speakers differ on that source; selectionChanged sets
        /// them and the matching selection handler clears them.
        /// </summary>
        private bool                            m_monoSourceMismatch;
        private bool                            m_stereoSourceMismatch;
        private bool                            m_multiChMismatch; 
        #endregion

        #region CONSTRUCTORS
        public SpeakerSettings(States.BaseWorkspaceState parent)
            : base(parent)
        {
            // Every defined value of each enum is offered as a choice.
            MonoSources = new List<SpeakerMonoSourceEnum>(Enum.GetValues(typeof(SpeakerMonoSourceEnum)).Cast<SpeakerMonoSourceEnum>());
            StereoSources = new List<SpeakerStereoSourceEnum>(Enum.GetValues(typeof(SpeakerStereoSourceEnum)).Cast<SpeakerStereoSourceEnum>());
            
            // The multichannel choices run from 1 up to the MultiCh maximum channel quantity, with
            // -1 put in front; for a maximum of 4 the list is -1, 1, 2, 3, 4.
            var multichConstraints = SourceChannelsTypeEnumUtils.GetChannelTypeConstraints(SourceChannelsTypeEnum.MultiCh);
            MultiChSources = Enumerable.Range(1, (int)multichConstraints.MaxChannelQuantity).ToList();
            MultiChSources.Insert(0, -1);
        } 
        #endregion

        #region PROPERTIES
        public bool ShowSpeaker
        {
            get { return m_showSpeaker; }
            private set
            {
                // Each setter returns early when the value is unchanged, so no change notification
                // is raised for it.
                if (value == m_showSpeaker)
                    return;

                m_showSpeaker = value;
                NotifyOfPropertyChange("ShowSpeaker");
            }
        }
        public List<SpeakerMonoSourceEnum> MonoSources
        {
            get { return m_monoSources; }
            private set
            {
                // The list setters compare by reference, so assigning a different list with the
                // same items still notifies.
                if (value == m_monoSources)
                    return;

                m_monoSources = value;
                NotifyOfPropertyChange("MonoSources");
            }
        }
        public List<SpeakerStereoSourceEnum> StereoSources
        {
            get { return m_stereoSources; }
            private set
            {
                if (value == m_stereoSources)
                    return;

                m_stereoSources = value;
                NotifyOfPropertyChange("StereoSources");
            }
        }
        public List<int> MultiChSources
        {
            get { return m_multiChSources; }
            private set
            {
                if (value == m_multiChSources)
                    return;

                m_multiChSources = value;
                NotifyOfPropertyChange("MultiChSources");
            }
        }

        public SpeakerMonoSourceEnum? SelectedMonoSource
        {
            get { return m_selectedMonoSource; }
            set
            {
                if (value == m_selectedMonoSource)
                    return;

                m_selectedMonoSource = value;
                NotifyOfPropertyChange("SelectedMonoSource");
            }
        }
        public SpeakerStereoSourceEnum? SelectedStereoSource
        {
            get { return m_selectedStereoSource; }
            set
            {
                if (value == m_selectedStereoSource)
                    return;

                m_selectedStereoSource = value;
                NotifyOfPropertyChange("SelectedStereoSource");
            }
        }
        public int? SelectedMultiChSource
        {
            get { return m_selectedMultiChSource; }
            set
            {
                if (value == m_selectedMultiChSource)
                    return;

                m_selectedMultiChSource = value;
                NotifyOfPropertyChange("SelectedMultiChSource");
            }
        }

        public bool MonoSourceMismatch
        {
            get { return m_monoSourceMismatch; }
            private set
            {
                if (value == m_monoSourceMismatch)
                    return;

                m_monoSourceMismatch = value;
                NotifyOfPropertyChange("MonoSourceMismatch");
            }
        }
        public bool StereoSourceMismatch
        {
            get { return m_stereoSourceMismatch; }
            private set 
            {
                if (value == m_stereoSourceMismatch)
                    return;

                m_stereoSourceMismatch = value;
                NotifyOfPropertyChange("StereoSourceMismatch");
            }
        }
        public bool MultiChMismatch
        {
            get { return m_multiChMismatch; }
            private set
            {
                if (value == m_multiChMismatch)
                    return;

                m_multiChMismatch = value;
                NotifyOfPropertyChange("MultiChMismatch");
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// The panel is offered only in the DesignAdd workspace state.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(States.BaseWorkspaceState state)
        {
            return state is DesignAdd;
        }

        #region HANDLERS
        /// <summary>
        /// Any add, remove or reset on the selected-speakers collection triggers a full recompute
        /// of the panel.
        /// </summary>
        private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            selectionChanged();
        }
        #endregion

        #region ON METHODS
        protected override void OnActivate()
        {
            base.OnActivate();
            // Subscribe, then refresh the panel from the current selection, which may have
            // changed while the panel was inactive.
            attachEvents();
            selectionChanged();
        }
        /// <summary>
        /// Unsubscribing before the base deactivation keeps the panel from reacting to selection
        /// changes while it is inactive.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            detachEvents();
            base.OnDeactivate(close);
        } 
        #endregion

        #region HELPERS
        private void attachEvents()
        {
            // Removing the handler before adding it keeps a single subscription even if activation
            // runs twice without a deactivation in between.
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
            CurrentWorkspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
        }
        private void detachEvents()
        {
            CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged; 
        }
        private void selectionChanged()
        {
            var selectedSpeakers = CurrentWorkspace.SelectedSpeakers;

            // OfType drops every selected item that is not an ISpeaker.
            m_selectedSpeakers = selectedSpeakers.OfType<ISpeaker>().ToList();
            // Comparing the two counts hides the panel for a mixed selection: with 3 selected
            // items of which 2 are speakers, 2 != 3 gives false.
            ShowSpeaker = (m_selectedSpeakers.Count > 0) 
                       && (selectedSpeakers.Count==m_selectedSpeakers.Count)
                       && CurrentWorkspace.IsInstallMode;
            // When the panel is hidden, the mismatch flags and selected values keep their earlier
            // values.
            if (!ShowSpeaker)
                return;

            ISpeaker firstSpeaker = m_selectedSpeakers.First();
            bool monoMismatch = false;
            bool stereoMismatch = false;
            bool multiChMismatch = false;

            // Each speaker is compared only with the first one, and a flag stays true once it is
            // set; for mono sources A, A, B the third speaker sets monoMismatch.
            foreach (var speaker in m_selectedSpeakers)
            {
                // This is a reference comparison, so only the first speaker object itself is
                // skipped.
                if (firstSpeaker == speaker)
                    continue;

                monoMismatch   = monoMismatch || (firstSpeaker.MonoSource != speaker.MonoSource);
                stereoMismatch = stereoMismatch || (firstSpeaker.StereoSource != speaker.StereoSource);
                multiChMismatch = multiChMismatch || (firstSpeaker.MultiChSource != speaker.MultiChSource);
            }

            MonoSourceMismatch = monoMismatch;
            StereoSourceMismatch = stereoMismatch;
            MultiChMismatch = multiChMismatch;

            // A mismatch clears the list's selection with null, and the handler below ignores
            // null, so no speaker is changed by this refresh.
            if (MonoSourceMismatch)
                SelectedMonoSource = null;
            else
                SelectedMonoSource = firstSpeaker.MonoSource;

            if (StereoSourceMismatch)
                SelectedStereoSource = null;
            else
                SelectedStereoSource = firstSpeaker.StereoSource;

            if (MultiChMismatch)
                SelectedMultiChSource = null;
            else
                SelectedMultiChSource = firstSpeaker.MultiChSource;
        } 
        #endregion

        #region PUBLIC HANDLERS
        /// <summary>
        /// Null means there is no chosen value, for example after selectionChanged cleared it
        /// because of a mismatch, so nothing is written.
        /// </summary>
        public void OnMonoSourceSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (SelectedMonoSource == null)
                return;

            // After this loop every selected speaker has the same mono source, which is why the
            // mismatch flag can be cleared.
            foreach(var speaker in m_selectedSpeakers)
                speaker.MonoSource = SelectedMonoSource.Value;

            MonoSourceMismatch = false;
        }
        /// <summary>
        /// Same rule as the mono handler: ignore null, write the value to every selected speaker,
        /// then clear the stereo mismatch.
        /// </summary>
        public void OnStereoSourceSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (SelectedStereoSource == null)
                return;

            foreach (var speaker in m_selectedSpeakers)
                speaker.StereoSource = SelectedStereoSource.Value;

            StereoSourceMismatch = false;
        }
        /// <summary>
        /// Same rule for the multichannel source, including the -1 entry, which is written like any
        /// other value.
        /// </summary>
        public void OnMulitChSourceSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (SelectedMultiChSource == null)
                return;

            foreach (var speaker in m_selectedSpeakers)
                speaker.MultiChSource = SelectedMultiChSource.Value;

            MultiChMismatch = false;
        } 
        #endregion

        #endregion
    }
}
