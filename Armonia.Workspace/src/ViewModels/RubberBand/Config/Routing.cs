using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities.Attributes;
using DalroVio.Entities.Enums;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    /// <summary>
    /// View model for the input routing of the selected speakers: shows which of mono, stereo or
    /// multichannel view is active and the source each mode uses, and marks a mode as mismatched
    /// when the selected speakers differ in it.
    /// </summary>
    public class Routing : BaseRubberBand
    {
        #region Private member

        private bool m_isMonoView;
        private bool m_isMultiChView;
        private bool m_isStereoView;
        private bool m_monoMismatch;
        private bool m_monoOff;
        private bool m_monoOn;
        private bool m_multiChMismatch;
        private int m_multiChValue;
        private bool m_selectionMismatch;
        private bool m_stereoL;
        private bool m_stereoMismatch;
        private bool m_stereoMix;
        private bool m_stereoOff;
        private bool m_stereoR;
        /// <summary>
        /// Set only while RefreshSelection copies speaker state into the status properties; their
        /// setters ignore writes when it is false, so a binding writing back cannot change them
        /// outside a refresh.
        /// </summary>
        private bool m_updatingStatus;
        /// <summary>
        /// Set only inside EvaluateViewModes; the view flags ignore writes at any other time, so
        /// the flags always follow Parent.CurrentViewMode and the Show methods are the way to
        /// change the view.
        /// </summary>
        private bool m_updatingViewMode;
        private int m_multiChSelectedIndex;

        #endregion

        #region Public properties

        public new ConfigRouting Parent
        {
            get { return (ConfigRouting)base.Parent; }
        }

        /// <summary>
        /// Mode view
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mode mono]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMonoView
        {
            get { return m_isMonoView; }
            set
            {
                // A write from the view is dropped unless EvaluateViewModes is running, keeping
                // this flag in step with Parent.CurrentViewMode.
                if (m_isMonoView == value || !m_updatingViewMode)
                    return;

                m_isMonoView = value;
                NotifyOfPropertyChange(() => IsMonoView);
            }
        }

        /// <summary>
        /// Mode view
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mode stero]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStereoView
        {
            get { return m_isStereoView; }
            set
            {
                if (m_isStereoView == value || !m_updatingViewMode)
                    return;

                m_isStereoView = value;
                NotifyOfPropertyChange(() => IsStereoView);
            }
        }

        /// <summary>
        /// Mode view multi ch
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mode multi ch]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMultiChView
        {
            get { return m_isMultiChView; }
            set
            {
                if (m_isMultiChView == value || !m_updatingViewMode)
                    return;

                m_isMultiChView = value;
                NotifyOfPropertyChange(() => IsMultiChView);
            }
        }

        /// <summary>
        /// The selection mismatch
        /// </summary>
        /// <returns>
        /// <c>True</c> if [selection missmatch]; otherwise, <c>false</c>.
        /// </returns>
        public bool SelectionMismatch
        {
            get { return m_selectionMismatch; }
            private set
            {
                if (m_selectionMismatch == value)
                    return;

                m_selectionMismatch = value;
                NotifyOfPropertyChange(() => SelectionMismatch);
            }
        }

        /// <summary>
        /// The mono mismatch
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mono missmatch]; otherwise, <c>false</c>.
        /// </returns>
        public bool MonoMismatch
        {
            get { return m_monoMismatch; }
            private set
            {
                if (m_monoMismatch == value)
                    return;

                m_monoMismatch = value;
                NotifyOfPropertyChange(() => MonoMismatch);
            }
        }

        /// <summary>
        /// Mono off status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mono off]; otherwise, <c>false</c>.
        /// </returns>
        public bool MonoOff
        {
            get { return m_monoOff; }
            set
            {
                // A write from the view is dropped outside RefreshSelection; the value on the
                // speakers is changed only through SetMono.
                if (m_monoOff == value || !m_updatingStatus)
                    return;

                m_monoOff = value;
                NotifyOfPropertyChange(() => MonoOff);
            }
        }

        /// <summary>
        /// Mono on status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [mono on]; otherwise, <c>false</c>.
        /// </returns>
        public bool MonoOn
        {
            get { return m_monoOn; }
            set
            {
                if (m_monoOn == value || !m_updatingStatus)
                    return;

                m_monoOn = value;
                NotifyOfPropertyChange(() => MonoOn);
            }
        }

        /// <summary>
        /// The stereo mismatch
        /// </summary>
        /// <returns>
        /// <c>True</c> if [stero missmatch]; otherwise, <c>false</c>.
        /// </returns>
        public bool StereoMismatch
        {
            get { return m_stereoMismatch; }
            private set
            {
                if (m_stereoMismatch == value)
                    return;

                m_stereoMismatch = value;
                NotifyOfPropertyChange(() => StereoMismatch);
            }
        }

        /// <summary>
        /// Stero off status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [stero off]; otherwise, <c>false</c>.
        /// </returns>
        public bool StereoOff
        {
            get { return m_stereoOff; }
            set
            {
                // A write from the view is dropped outside RefreshSelection; the value on the
                // speakers is changed only through SetStereo.
                if (m_stereoOff == value || !m_updatingStatus)
                    return;

                m_stereoOff = value;
                NotifyOfPropertyChange(() => StereoOff);
            }
        }

        /// <summary>
        /// Stero L status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [stero L]; otherwise, <c>false</c>.
        /// </returns>
        public bool StereoL
        {
            get { return m_stereoL; }
            set
            {
                if (m_stereoL == value || !m_updatingStatus)
                    return;

                m_stereoL = value;
                NotifyOfPropertyChange(() => StereoL);
            }
        }

        /// <summary>
        /// Stero R status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [stero R]; otherwise, <c>false</c>.
        /// </returns>
        public bool StereoR
        {
            get { return m_stereoR; }
            set
            {
                if (m_stereoR == value || !m_updatingStatus)
                    return;

                m_stereoR = value;
                NotifyOfPropertyChange(() => StereoR);
            }
        }

        /// <summary>
        /// Stero Mix status
        /// </summary>
        /// <returns>
        /// <c>True</c> if [stero mix]; otherwise, <c>false</c>.
        /// </returns>
        public bool StereoMix
        {
            get { return m_stereoMix; }
            set
            {
                if (m_stereoMix == value || !m_updatingStatus)
                    return;

                m_stereoMix = value;
                NotifyOfPropertyChange(() => StereoMix);
            }
        }

        /// <summary>
        /// The multi ch mismatch
        /// </summary>
        /// <returns>
        /// <c>True</c> if [multi ch missmatch]; otherwise, <c>false</c>.
        /// </returns>
        public bool MultiChMismatch
        {
            get { return m_multiChMismatch; }
            private set
            {
                if (m_multiChMismatch == value)
                    return;

                m_multiChMismatch = value;
                NotifyOfPropertyChange(() => MultiChMismatch);
            }
        }

        /// <summary>
        /// The multi ch value
        /// </summary>
        /// <returns>
        /// The multi ch source of the selection.
        /// </returns>
        public int MultiChValue
        {
            get { return m_multiChValue; }
            set
            {
                if (m_multiChValue == value && (m_updatingStatus || !m_multiChMismatch))
                    return;

                // During a refresh the value only mirrors the speakers; any other write is a user
                // choice and goes to every selected speaker through SetMultiCh, which refreshes
                // and then comes back here with the flag set.
                if (m_updatingStatus)
                {
                    m_multiChValue = value;
                    NotifyOfPropertyChange(() => MultiChValue);
                }
                else
                {
                    SetMultiCh(value);
                }
            }
        }

        /// <summary>
        /// Choices for the multichannel source: -1 first, then 1 up to the largest channel count
        /// allowed for multichannel, so with a maximum of 8 the list is -1, 1, 2, ..., 8.
        /// </summary>
        public List<int> MultiChSources { get; }

        /// <summary>
        /// The multi ch selected index
        /// </summary>
        /// <returns>
        /// Gets or sets the multi ch selected index.
        /// </returns>
        public int MultiChSelectedIndex
        {
            get { return m_multiChSelectedIndex; }
            set
            {
                if (m_multiChSelectedIndex == value)
                    return;

                m_multiChSelectedIndex = value;
                NotifyOfPropertyChange(() => MultiChSelectedIndex);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Routing" /> class.
        /// </summary>
        /// <param name="parent">Base.</param>
        public Routing(BaseWorkspaceState parent) : base(parent)
        {
            // The list is built once here and does not follow later changes to the channel
            // constraints.
            var constraints = SourceChannelsTypeEnumUtils.GetChannelTypeConstraints(SourceChannelsTypeEnum.MultiChannel);
            MultiChSources = Enumerable.Range(1, (int)constraints.MaxChannelQuantity).ToList();
            MultiChSources.Insert(0, -1);

            // Called after MultiChSources is filled so the view flags and the status are right
            // before the view first binds.
            EvaluateViewModes();
            RefreshSelection();
        }

        protected override void WorkspaceState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of view mode needs the flags re-evaluated; other property changes of
            // the state are ignored here.
            if (e.PropertyName == nameof(Parent.CurrentViewMode))
                EvaluateViewModes();
        }

        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSelection();
        }

        protected override bool EvaluateOverallMismatch()
        {
            // An empty selection counts as a mismatch for the whole panel as well as any mismatch
            // from the base class.
            return base.EvaluateOverallMismatch()
                || SelectionMismatch;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is ConfigRouting;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the view-mode guard, sets exactly one of the three flags from
        /// Parent.CurrentViewMode, then closes the guard; if the mode is none of the three, all
        /// flags end up false.
        /// </summary>
        public void EvaluateViewModes()
        {
            m_updatingViewMode = true;
            
            IsMonoView = Parent.CurrentViewMode == SourceChannelsTypeEnum.Mono;
            IsStereoView = Parent.CurrentViewMode == SourceChannelsTypeEnum.Stereo;
            IsMultiChView = Parent.CurrentViewMode == SourceChannelsTypeEnum.MultiChannel;

            m_updatingViewMode = false;
        }

        /// <summary>
        /// Refreshes the routing status from the selected speakers.
        /// </summary>
        public void RefreshSelection()
        {
            var sel_list = Parent.SelectedItems.OfType<ISpeaker>().ToList();

            // With no speakers selected, only SelectionMismatch changes; the status and per-mode
            // mismatch flags keep their last values.
            if (sel_list.Count == 0)
            {
                SelectionMismatch = true;
                return;
            }

            SelectionMismatch = false;

            // The first speaker is the reference; any other speaker that differs from it marks
            // that mode as mismatched.
            var list_Mono = sel_list[0].MonoSource;
            var list_Stereo = sel_list[0].StereoSource;
            var list_Multi = sel_list[0].MultiChSource;

            var mono_mis = false;
            var stereo_mis = false;
            var mult_mis = false;

            if (sel_list.Count > 1)
            {
                for (var i = 1; i < sel_list.Count; i++)
                {
                    var cab = sel_list[i];

                    if (cab.MonoSource != list_Mono)
                        mono_mis = true;

                    if (cab.StereoSource != list_Stereo)
                        stereo_mis = true;

                    if (cab.MultiChSource != list_Multi)
                        mult_mis = true;
                }
            }

            m_updatingStatus = true;

            // While a mode is mismatched, all of its option flags are false so no single option
            // shows as chosen.
            MonoOff = list_Mono == SpeakerMonoSourceEnum.Off && !mono_mis;
            MonoOn = list_Mono == SpeakerMonoSourceEnum.On && !mono_mis;

            StereoOff = list_Stereo == SpeakerStereoSourceEnum.Off && !stereo_mis;
            StereoL = list_Stereo == SpeakerStereoSourceEnum.L && !stereo_mis;
            StereoR = list_Stereo == SpeakerStereoSourceEnum.R && !stereo_mis;
            StereoMix = list_Stereo == SpeakerStereoSourceEnum.Mix && !stereo_mis;

            // MultiChValue keeps the first speaker's value even on a mismatch; the index is set to
            // -1 so no entry shows as selected, otherwise to the matching entry.
            MultiChValue = list_Multi;
            if (mult_mis) MultiChSelectedIndex = -1;
            else MultiChSelectedIndex = MultiChSources.IndexOf(list_Multi);


            // The guard is closed before the mismatch flags are set, because those setters are
            // private and do not check it.
            m_updatingStatus = false;

            MonoMismatch = mono_mis;
            StereoMismatch = stereo_mis;
            MultiChMismatch = mult_mis;
        }

        /// <summary>
        /// Sets the mono.
        /// </summary>
        /// <param name="status">Status.</param>
        public void SetMono(SpeakerMonoSourceEnum status)
        {
            // ToList takes a copy, so the loop walks a fixed list even if writing to a speaker
            // changes the selection; non-speaker items are skipped.
            foreach (var cab in Parent.SelectedItems.OfType<ISpeaker>().ToList())
                cab.MonoSource = status;

            // Re-read from the speakers rather than trusting status, so the view shows what each
            // speaker actually took.
            RefreshSelection();
        }

        /// <summary>
        /// Sets the multi ch.
        /// </summary>
        /// <param name="status">Status.</param>
        public void SetMultiCh(int status)
        {
            foreach (var cab in Parent.SelectedItems.OfType<ISpeaker>().ToList())
                cab.MultiChSource = status;

            RefreshSelection();
        }

        /// <summary>
        /// Sets the stero.
        /// </summary>
        /// <param name="status">Status.</param>
        public void SetStereo(SpeakerStereoSourceEnum status)
        {
            foreach (var cab in Parent.SelectedItems.OfType<ISpeaker>().ToList())
                cab.StereoSource = status;

            RefreshSelection();
        }

        /// <summary>
        /// Changing the mode on the parent state raises its PropertyChanged, which leads to
        /// EvaluateViewModes updating the view flags.
        /// </summary>
        public void ShowMono()
        {
            Parent.CurrentViewMode = SourceChannelsTypeEnum.Mono;
        }

        public void ShowMultiCh()
        {
            Parent.CurrentViewMode = SourceChannelsTypeEnum.MultiChannel;
        }

        public void ShowStereo()
        {
            Parent.CurrentViewMode = SourceChannelsTypeEnum.Stereo;
        }

        #endregion
    }
}
