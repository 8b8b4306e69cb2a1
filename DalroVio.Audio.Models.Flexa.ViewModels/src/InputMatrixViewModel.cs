/*
 * Backs the input matrix view. When a model is assigned, it builds one SpeakerDetails per speaker
 * and one InputDetails per input column. It rebuilds them when speakers or way visibility change,
 * or when a source selector picks another active source. setSpeakersDetails rebuilds the outputs
 * and then calls SetInputDetails, because inputs are read from the first output's links. Outputs
 * are replaced under m_speakersConfigLock, and inputs under m_availableOutputLock, which also
 * guards the visible-output count; disposal takes the same locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;
using DalroVio.Audio.Projects;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public partial class InputMatrixViewModel : EntityViewModelBase
    {
        #region Fields

        /// <summary>
        /// Guards m_availableOutputs, and also the replacement and disposal of Inputs.
        /// </summary>
        private readonly object m_availableOutputLock = new object();

        /// <summary>
        /// Number of speakers with at least one visible way. It is written in setSpeakersDetails
        /// and caps the RMS meter list.
        /// </summary>
        private int m_availableOutputs;
        /// <summary>
        /// Guards the replacement and disposal of Outputs.
        /// </summary>
        private readonly object m_speakersConfigLock = new object();
        /// <summary>
        /// -1 means no matrix cell is hovered.
        /// </summary>
        private int m_selectedChannelColumn = -1;

        private int m_selectedChannelRow = -1;

        private MatrixMode m_selectedMatrixMode;

        #endregion

        #region Constructors

        public InputMatrixViewModel()
        {
            // Starting with empty lists lets Count, Sum and the empty-output check in
            // SetInputDetails work before a model is assigned.
            Outputs = new List<SpeakerDetails>().AsReadOnly();
            Inputs = new List<InputDetails>().AsReadOnly();
        }

        #endregion

        #region Properties

        public int AvailableOutputs
        {
            get
            {
                lock ( m_availableOutputLock )
                {
                    return m_availableOutputs;
                }
            }
        }

        public string DisplayName => "Matrix Nodes";

        public InputMatrix InputMatrixModel { get; private set; }
        public IReadOnlyList< InputDetails > Inputs { get; private set; }

        public IReadOnlyList< SpeakerDetails > Outputs { get; private set; }

        public string OutputsRowsDefinitions
        {
            get
            {
                // Produces one star row per way. If the WayCount values add up to 3, the result is
                // "*,*,*".
                int outputs = Outputs.Sum( item => item.WayCount );
                return string.Join( ",", Enumerable.Repeat( "*", outputs ).ToArray() );
            }
        }

        public PreMatrixViewModel PreMatrix => InputMatrixModel.GetViewModel< PreMatrixViewModel >();

        /// <summary>
        /// Same pattern with one row per input: two inputs give "*,*".
        /// </summary>
        public string RowsDefinitions => string.Join( ",", Enumerable.Repeat( "*", Inputs.Count ).ToArray() );

        public int SelectedChannelColumn
        {
            get => m_selectedChannelColumn;
            set
            {
                // Notifications are raised only on a real change, so repeated hover events over
                // the same cell raise nothing.
                if ( value == m_selectedChannelColumn )
                {
                    return;
                }

                m_selectedChannelColumn = value;
                NotifyOfPropertyChange();
            }
        }

        public int SelectedChannelRow
        {
            get => m_selectedChannelRow;
            set
            {
                if ( value == m_selectedChannelRow )
                {
                    return;
                }

                m_selectedChannelRow = value;
                NotifyOfPropertyChange();
            }
        }

        public MatrixMode SelectedMatrixMode
        {
            get => m_selectedMatrixMode;
            set
            {
                if ( value == m_selectedMatrixMode )
                {
                    return;
                }

                //set editable state to avoid non supported values in Simple Mode
                if ( InputMatrixModel?.AdvancedModeEnable != null )
                {
                    InputMatrixModel.AdvancedModeEnable.EditableState = MatrixMode.Advanced == value;
                }

                m_selectedMatrixMode = value;

                NotifyOfPropertyChange();
            }
        }

        public IEnumerable< MeterViewModel > VMeterPeak => GetVMeterPeak();

        public IEnumerable< MeterViewModel > VMeterRms => GetVMeterRms();

        #endregion

        #region Eventhandling Methods
        
        /// <summary>
        /// Keeps the mode in step when EditableState changes on the model side. The setter's
        /// equality check ends the round trip once the values match.
        /// </summary>
        private void advancedModeEnable_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( e.PropertyName == "EditableState" )
            {
                var matrix = InputMatrixModel;
                if ( matrix != null )
                {
                    SelectedMatrixMode = matrix.AdvancedModeEnable.EditableState ? MatrixMode.Advanced : MatrixMode.Simple;
                }
            }
        }

        protected override void OnEntityPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            base.OnEntityPropertyChanged( sender, e );

            // Only these two changes alter which rows and columns exist, so only they trigger a
            // full rebuild.
            if ( e.PropertyName == "Speakers" ||
                 e.PropertyName == "WayVisibility" )
            {
                setSpeakersDetails();
            }
        }

        private void OnPeakCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            // Raising VMeterPeak makes the view read it again, which starts a fresh GetVMeterPeak
            // iteration.
            NotifyOfPropertyChange( nameof( VMeterPeak ) );
        }

        private void OnRmsCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            NotifyOfPropertyChange( nameof( VMeterRms ) );
        }

        private void SourceSelector_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // A change of active source affects only the input labels, so only the inputs are
            // rebuilt, not the speakers.
            if ( e.PropertyName == nameof( SourceSelector.ActiveSource ) )
            {
                SetInputDetails();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Advanced values not supported by Simple Matrix Mode (it should acts as an ON/OFF switch): <br/>
        /// 0 dB/Mute (on or off - checkbox) for every link <br/>
        /// (If a value of -10 dB is set for a link when Advanced matrix mode is changed to Simple, then the link goes to 0 dB.) <br/>
        /// </summary>
        private bool hasValuesNotSupportedBySimpleMode()
        {
            // A link passes only when its weight equals its range's minimum or maximum and it is
            // not muted; anything else returns true at once. For example, with a range whose
            // maximum is 0, a weight of -10 returns true, and so does a weight at the maximum with
            // mute on. With no outputs or no links the result is false.
            foreach ( var speaker in Outputs )
            {
                foreach ( var link in speaker.Links )
                {
                    Gain gain = link.Model.Weight;
                    // The cast requires every link weight to carry numerical state details with a
                    // Minimum and a Maximum.
                    NumericalChangeableStateDetails stateDetails = ( NumericalChangeableStateDetails )gain.StateDetails;
                    double min = stateDetails.Minimum;
                    double max = stateDetails.Maximum;

                    if ( gain.EditableState.Equals( max )
                         || gain.EditableState.Equals( min ) )
                    {
                        if ( !link.Model.MuteState.EditableState )
                        {
                            continue;
                        }
                    }

                    return true;
                }

            }

            return false;
        }

        protected override void DisposeManagedResources()
        {
            // Selector handlers are detached by walking the input source's lines, mirroring the
            // subscription loop in OnModelAssigned.
            Flexa flexa = Model;
            if ( flexa != null )
            {
                InputSource source = flexa.InputSource;
                if ( source != null )
                {
                    foreach ( ISignalProcessingLine signalProcessingLine in source.ProcessingLines )
                    {
                        if ( signalProcessingLine is SourceSelectorSignalProcessingLine selectorItem )
                        {
                            selectorItem.SourceSelector.PropertyChanged -= SourceSelector_PropertyChanged;
                        }
                    }
                }
            }

            if ( InputMatrixModel != null )
            {
                // These three detachments match the three handlers attached in OnModelAssigned.
                InputMatrixModel.AdvancedModeEnable.PropertyChanged -= advancedModeEnable_PropertyChanged;
                InputMatrixModel.Peak.CollectionChanged -= OnPeakCollectionChanged;
                InputMatrixModel.Rms.CollectionChanged -= OnRmsCollectionChanged;

                InputMatrixModel = null;
            }

            // Each list is disposed under the same lock used when it is rebuilt, so disposal does
            // not overlap a rebuild that holds that lock.
            lock ( m_speakersConfigLock )
            {
                foreach ( var spkOutputDetailse in Outputs )
                {
                    spkOutputDetailse.Dispose();
                }
            }

            lock ( m_availableOutputLock )
            {
                foreach ( var inputDetail in Inputs )
                {
                    inputDetail.Dispose();
                }
            }

            base.DisposeManagedResources();
        }

        private void SetInputDetails()
        {
            // Builds one InputDetails per input line, up to the number of links on the first
            // output. The list is empty when there are no outputs, no input source, or no links.
            List<InputDetails> GetInputDetails()
            {
                List<InputDetails> items = new List<InputDetails>();

                if ( Outputs.Count <= 0 )
                {
                    return items;
                }

                var inputSource = RootEntity?.InputSource;
                if ( inputSource == null )
                {
                    return items;
                }

                ObservableCollection<SignalLinkViewModel> channels = Outputs[ 0 ].Links;
                if ( channels == null )
                {
                    return items;
                }

                // The loop stops at whichever is shorter, links or lines. A signal generator line
                // is skipped but still uses up an index. For example, four links over the lines
                // Player, generator, selector, selector yield three inputs.
                for ( int idx = 0;
                      idx < channels.Count && idx < inputSource.ProcessingLines.Count;
                      idx++ )
                {
                    ISignalProcessingLine item = inputSource.ProcessingLines[ idx ];
                    if ( item is SignalGeneratorSignalProcessingLine )
                    {
                        continue;
                    }
     
                    string channelText;
                    if ( item is SourceSelectorSignalProcessingLine ssspItem )
                    {
                        var vmSsspItem = ssspItem.GetViewModel< SourceSelectorSignalProcessingLineViewModel >();
                        // Selector lines are labelled with their currently active source, or "N/D"
                        // when no view model exists. Every other line that is not skipped is
                        // labelled "Player".
                        channelText = vmSsspItem != null ? ConverterHelpers.GetSourceDescription( vmSsspItem.CurrentlyActiveSource, vmSsspItem.Model ) : "N/D";
                    }
                    else
                    {
                        channelText = "Player";
                    }

                    string name = ConverterHelpers.GetDisplayName( item );
                    // GlobalIndex becomes the ID and the line's display name becomes the shown
                    // number. An empty display name falls back to GlobalIndex + 1 inside
                    // InputDetails.
                    items.Add( new InputDetails( item.GlobalIndex, channelText, this, item, name ) );
                }

                return items;
            }

            // No rebuild happens while this view model or the view model manager is being torn
            // down.
            if ( Disposing || ViewModelManager.IsEmptying )
            {
                return;
            }

            // The manager's upgradeable read token is held while inputs are swapped. IsEmptying is
            // checked again after acquiring it, in case emptying began while this call waited.
            using ( var upgradeToken = ViewModelManager.Locker.CreateUpgradeableReadToken() )
            {
                upgradeToken.Acquire();

                if ( ViewModelManager.IsEmptying )
                {
                    return;
                }

                lock ( m_availableOutputLock )
                {
                    // The old inputs are disposed before the new list replaces them.
                    foreach ( var inputDetail in Inputs )
                    {
                        inputDetail.Dispose();
                    }

                    Inputs = GetInputDetails().AsReadOnly();
                }
            }

            // The notification is raised after the lock and token are released.
            NotifyOfPropertyChange( () => Inputs );
        }

        private void setSpeakersDetails()
        {
            if ( Disposing || ViewModelManager.IsEmptying )
            {
                return;
            }

            // startIndex is the first row of each speaker's ways. index counts the speakers with
            // no visible ways since the last visible one.
            int startIndex = 0;
            int speakerIndex = -1;

            lock ( m_availableOutputLock )
            {
                // For example, speakers with 2, 0, 0 and 3 visible ways give 2.
                m_availableOutputs = Enumerable.Count( Model.Speakers, o => o.Ways.Count( x => x.State.IsVisible ) > 0 );
            }

            lock ( m_speakersConfigLock )
            {
                foreach ( var item in Outputs )
                {
                    item.Dispose();
                }

                var speakersDetails = new List<SpeakerDetails>();

                int index = 0;

                foreach ( Speaker speaker in Model.Speakers )
                {
                    speakerIndex++;
                    
                    // This counts the ways that are not visible, so effectiveWays is the number of
                    // visible ways.
                    int visibleWays = speaker.Ways.Count( x => !x.State.IsVisible );
                    int effectiveWays = speaker.Ways.Count - visibleWays;

                    if ( effectiveWays <= 0 )
                    {
                        ++index;
                    }

                    // Tracing visible ways 2, 0, 0, 3 gives these (start, ways, last argument)
                    // values: speaker 0 gets (0, 2, 0); speakers 1 and 2 get (2, 0, -1); speaker 3
                    // gets (2, 3, 2). A visible speaker's last argument is the number of hidden
                    // speakers just before it, and hidden speakers get -1.
                    speakersDetails.Add( new SpeakerDetails( this,
                                                             startIndex,
                                                             effectiveWays,
                                                             speakerIndex,
                                                             Model.InputMatrix.Outputs[ speakerIndex ].Links,
                                                             effectiveWays > 0 ? index : -1 ) );

                    if ( effectiveWays > 0 )
                    {
                        index = 0;
                        startIndex += effectiveWays;
                    }
                }

                Outputs = speakersDetails.AsReadOnly();

                // Inputs are rebuilt only after Outputs is replaced, because they are read from
                // the new first output's links. This nests the manager token and
                // m_availableOutputLock inside m_speakersConfigLock.
                SetInputDetails();
            }

            // All notifications are raised after m_speakersConfigLock is released.
            NotifyOfPropertyChange( () => AvailableOutputs );
            NotifyOfPropertyChange( () => Inputs );
            NotifyOfPropertyChange( () => Outputs );
            NotifyOfPropertyChange( () => OutputsRowsDefinitions );
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // The matrix must be set first: the mode setter, setSpeakersDetails and the
            // subscriptions below all read it.
            InputMatrixModel = Model.InputMatrix;

            // The initial mode mirrors the model's flag; the setter then writes that same value
            // back to the flag.
            SelectedMatrixMode = InputMatrixModel.AdvancedModeEnable.EditableState ? MatrixMode.Advanced : MatrixMode.Simple;

            setSpeakersDetails();
            // Each source selector is watched so that a change of active source relabels the
            // inputs.
            foreach ( var signalProcessingLine in Model.InputSource.ProcessingLines )
            {
                if ( signalProcessingLine is SourceSelectorSignalProcessingLine selectorItem )
                {
                    selectorItem.SourceSelector.PropertyChanged += SourceSelector_PropertyChanged;
                }
            }

            if ( InputMatrixModel != null )
            {
                InputMatrixModel.AdvancedModeEnable.PropertyChanged += advancedModeEnable_PropertyChanged;
                InputMatrixModel.Peak.CollectionChanged += OnPeakCollectionChanged;
                InputMatrixModel.Rms.CollectionChanged += OnRmsCollectionChanged;
            }
            else
            {
                throw new InvalidCastException( " InpuMatrixViewModel MUST have a InputMatrix as Model assigned." );
            }
        }

        #endregion
    }
}
