/*
 * Presents one pre-output processing line: its equalizer, external gain and output meters, the
 * ways that feed it, and which speaker page (index 0 to 4) is selected. Everything
 * speaker-dependent comes from the first way. Speaker reads Ways[0], and this view model listens
 * to that speaker's SpeakerType for EditableState changes. Any change to Ways, or to that state,
 * re-runs fixSelectedIndex, which keeps SelectedItem on a page the speaker supports.
 * OnModelAssigned builds the model-dependent parts, and DisposeComponents releases them and
 * unhooks the speaker and collection handlers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.MVVM;
using DalroVio.Versioning;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class PreOutputProcessingLineViewModel : SignalProcessingLineViewModel<PreOutputProcessingLine>
    {
        #region members

        /// <summary>
        /// Index of the selected speaker page; -1 when fixSelectedIndex finds no page available.
        /// </summary>
        private int m_SelectedItem;
        private ObservableCollection<WayViewModel> m_ways;

        #endregion

        #region properties

        public EqualizerViewModel Equalizer { get; private set; }

        public StandardComponentViewModel<DalroVio.Entities.Components.Base.RemoteComponent<double>, double> ExternalGain { get; private set; }
        public bool IsExternalGainSupported => false;
        public int SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                if (m_SelectedItem != value)
                {
                    m_SelectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        /// <summary>
        /// Null while Ways is empty; being derived rather than stored, its change is raised from
        /// Ways_CollectionChanged.
        /// </summary>
        public SpeakerViewModel Speaker => Ways.Count > 0 ? Ways[0].Speaker : null;

        public MeterViewModel VMeterPeak => ViewModelManager.GetViewModel<MeterViewModel>(Model.Output.VPeak);
        public MeterViewModel VMeterRms => ViewModelManager.GetViewModel<MeterViewModel>(Model.Output.VRms);

        public ObservableCollection<WayViewModel> Ways
        {
            get { return m_ways; }
            private set
            {
                if (!Equals(value, m_ways))
                {
                    m_ways = value;
                    OnPropertyChanged(nameof(Ways));
                }
            }
        }

        #endregion

        #region methods

        public PreOutputProcessingLineViewModel()
        {
            Ways = new ObservableCollection<WayViewModel>();
            // Subscribed before any way is added, so every later Add, Remove or Clear refreshes
            // the speaker hook and the selection.
            Ways.CollectionChanged += Ways_CollectionChanged;
            SelectedItem = 0;
        }

        private void SpeakerType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to the speaker type's editable state can change which pages exist, so the
            // selection goes back to page 0 and is then validated.
            if (e.PropertyName == "EditableState")
            {
                SelectedItem = 0;
                fixSelectedIndex();
            }
        }

        private void Ways_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //detach detach event
            if (e.OldItems != null)
            {
                // Only the first way's speaker is ever hooked; removing a handler that was never
                // added to an event does nothing.
                foreach (WayViewModel item in e.OldItems)
                    detachSpkEvent(item.Model?.Speaker);
            }

            //attach event
            attachSpkEvent(Ways.FirstOrDefault()?.Model?.Speaker);

            fixSelectedIndex();

            OnPropertyChanged(nameof(Speaker));
        }

        private void attachSpkEvent(Speaker spk)
        {
            if (spk == null)
                return;

            //detach previous speaker event
            spk.SpeakerType.PropertyChanged -= SpeakerType_PropertyChanged;
            // Because the handler is removed just before, a speaker hooked again after each Add
            // still holds it only once.
            spk.SpeakerType.PropertyChanged += SpeakerType_PropertyChanged;
        }

        private void detachSpkEvent(Speaker spk)
        {
            if (spk == null)
                return;

            //detach previous speaker event
            spk.SpeakerType.PropertyChanged -= SpeakerType_PropertyChanged;
        }

        /// <summary>
        /// Builds the list of pages the current speaker supports: 0 speaker EQ, 1 raised-cosine EQ,
        /// 2 harmonics, and, when VersionHandler.IsDebug is set, 3 when any manufacturer curve file
        /// is loaded and 4 always. A SelectedItem already in the list is kept; otherwise the first
        /// listed page is chosen, or -1 if the list is empty. Example: speaker EQ and harmonics but
        /// no raised cosine, not debug, gives {0, 2}; a selection of 1 becomes 0, a selection of 2
        /// stays.
        /// </summary>
        private void fixSelectedIndex()
        {
            SpeakerViewModel spk = Speaker;

            // With no ways there is no speaker, and the selection is left as it is.
            if (spk == null)
                return;

            List<int> items = new List<int>();
            if (spk.RootEntity.Model is ISupportSpeakerEq)
                items.Add(0);

            if (spk.RaisedCosineEqualizer != null && FlexaPlugin.SupportsSpkRaisedCosine(spk.RootEntity))
                items.Add(1);

            if (spk.Model.Harmonics.Enable.EditableState && spk.RootEntity.Model is ISupportHarmonics)
                items.Add(2);


            if (VersionHandler.IsDebug)
            {
                ManufacturerEqualizerViewModel mangEqVm = spk.ManufacturerEqualizer;

                if (mangEqVm != null)
                {
                    //test if at least somthing is loaded
                    if (mangEqVm.CategoryA.CurveFiles.Count > 0 || mangEqVm.CategoryB.CurveFiles.Count > 0 || mangEqVm.CategoryC.CurveFiles.Count > 0)
                        items.Add(3);
                }
                items.Add(4);
            }

            //test if current selection is not valid, just change the selection
            if (items.Contains(SelectedItem))
                return;

            //select the first item
            SelectedItem = items.Count > 0 ? items[0] : -1;
        }

        protected override void DisposeComponents()
        {
            ExternalGain.Dispose();
            Equalizer.Dispose();

            // Only the first way's speaker was hooked, so that one is unhooked before the ways are
            // disposed.
            detachSpkEvent(Ways.FirstOrDefault()?.Model?.Speaker);
            foreach (WayViewModel way in Ways)
                way.Dispose();

            Ways.CollectionChanged -= Ways_CollectionChanged;
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            Equalizer = null;
            base.DisposeReferences();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var preOutput = Model;

            //external gain
            ExternalGain = ViewModelManager.GetViewModel<StandardComponentViewModel<DalroVio.Entities.Components.Base.RemoteComponent<double>, double>>(preOutput.ExternalGain);

            //eq
            Equalizer = ViewModelManager.GetViewModel<EqualizerViewModel>(preOutput.Blocks.FirstOrDefault(x => x.Id == "eq"));
            // Equalizer must be assigned before this line; a missing "mute" block yields null from
            // the cast, and reading Mute on it throws.
            Equalizer.Mute = ViewModelManager.GetViewModel<MuteViewModel>(((MuteProcessingBlock)preOutput.Blocks.FirstOrDefault(x => x.Id == "mute")).Mute);

            //attach event
            attachSpkEvent(Ways.FirstOrDefault()?.Model?.Speaker);

            // Ways can be filled before the model is assigned, so the speaker hook and page
            // selection are set up here too.
            fixSelectedIndex();
        }
        #endregion
    }
}
