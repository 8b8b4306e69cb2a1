/*
 * Builds the rows and columns of an input-to-speaker routing matrix editor and the level meters
 * shown beside it. OnModelAssigned stores the model's InputMatrix, builds the speaker list, which
 * in turn rebuilds the input list, and subscribes to source-selector and meter collection changes.
 * Later changes to Speakers or WayVisibility rebuild both lists, and an ActiveSource change
 * rebuilds only the inputs. Outputs hold only speakers with at least one visible way. Inputs come
 * from the root entity's input source lines, paired by position with the links of the first
 * output. Each rebuild disposes the previous detail objects, and DisposeManagedResources
 * unsubscribes and disposes the current ones.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using DalroVio.Audio.Common.Windows.ViewModels;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Components;
    using Caliburn.Micro;
    using System.ComponentModel.Composition;
    using DalroVio.Audio.Common.Interfaces;
    using System;
    using Converters;
    using System.Windows;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using DalroVio.Extensions;
    using DalroVio.Graphics.Interfaces;
    using DalroVio.Entities;
    using DalroVio.IO;
    using Localization;
    using DalroVio.Globalization;
    using DalroVio.MVVM;
    using DalroVio.Audio.Common.Commandable;

    /// <summary>
    /// An exportable InputMatrixViewModel
    /// </summary>
    [Export]
    public class InputMatrixViewModel : EntityViewModelBase
    {
        #region Fields
        /// <summary>
        /// Used only to publish the knob-visualization reset message.
        /// </summary>
        private readonly IEventAggregator m_eventAggregator;
        /// <summary>
        /// Guards m_availableOutputs and the rebuild and disposal of Inputs.
        /// </summary>
        private readonly object m_availableOutputLock = new object();
        /// <summary>
        /// Guards the rebuild and disposal of Outputs. setSpeakersDetails takes this lock before
        /// m_availableOutputLock, because it calls SetInputDetails while still holding it.
        /// </summary>
        private readonly object m_speakersConfigLock = new object();
        /// <summary>
        /// Number of speakers with at least one visible way. GetVMeterRms stops after this many
        /// meters.
        /// </summary>
        private int m_availableOutputs;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMatrixViewModel"/> class.
        /// </summary>
        public InputMatrixViewModel()
        {
            m_eventAggregator = IoC.Get<IEventAggregator>();
            // initialize empty lists to avoid null pointer reference during view load
            this.Outputs = new List<SpeakerDetails>().AsReadOnly();
            this.Inputs = new List<InputDetails>().AsReadOnly();
        }
        #endregion

        #region Overrided Base Class Methods

        /// <summary>
        /// Subscribed for each source-selector line in OnModelAssigned. A change of active source
        /// changes the input names, so the input list is rebuilt.
        /// </summary>
        private void SourceSelector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveSource")
            {
                SetInputDetails();
            }
        }

        /// <summary>
        /// When a property on the model is changed.
        /// </summary>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);

            // These two properties decide which speakers and ways are visible. That decides the
            // outputs and, through SetInputDetails, the inputs.
            if (e.PropertyName == "Speakers" ||
                e.PropertyName == "WayVisibility")
            {
                this.setSpeakersDetails();
            }
        }
        /// <summary>
        /// This method is called when Peak Collection Changed
        /// </summary>
        private void OnPeakCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raising this makes bindings enumerate GetVMeterPeak again, since the property hands
            // out a fresh lazy sequence on each read.
            this.NotifyOfPropertyChange(nameof(this.VMeterPeak));
        }
        /// <summary>
        /// This method is called when Rms Collection Changed
        /// </summary>
        private void OnRmsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same as the peak handler: bindings read a new lazy sequence from GetVMeterRms.
            this.NotifyOfPropertyChange(nameof(VMeterRms));
        }

        /// <summary>
        /// Sets the inputs of this matrix, and the associated input processing chain.
        /// </summary>
        private void SetInputDetails()
        {
            // Skips the rebuild while this view model or the whole view model registry is being
            // torn down.
            if (this.Disposing || ViewModelManager.IsEmptying)
            {
                return;
            }

            using (var upgradeableLock = ViewModelManager.Locker.CreateUpgradeableReadToken())
            {
                upgradeableLock.Acquire();

                // Checked again after acquiring, because emptying may have started while this call
                // waited for the lock.
                if (ViewModelManager.IsEmptying)
                {
                    return;
                }

                lock (m_availableOutputLock)
                {
                    // The old detail objects are disposed before the list is replaced, so each
                    // rebuild leaves only the new ones alive.
                    foreach (var item in this.Inputs)
                    {
                        item.Dispose();
                    }

                    // this method might be called when model changes, so it might be null
                    List<InputDetails> GetInputDetails()
                    {
                        var list = new List<InputDetails>();

                        // The first output's links give the number of input columns, so with no
                        // visible speaker there are no inputs.
                        if(this.Outputs.Count <= 0)
                        {
                            return list;
                        }

                        var inputSource = this.RootEntity?.InputSource;

                        if (inputSource is null)
                        {
                            return list;
                        }

                        var inputSignalLinks = this.Outputs[0].Links;

                        if (inputSignalLinks is null)
                        {
                            return list;
                        }

                        // Link i and processing line i are paired by position, and the loop stops
                        // at the shorter of the two; for example, 4 links and 3 lines give at most
                        // 3 inputs.
                        for (var i = 0; i < inputSignalLinks.Count && i < inputSource.ProcessingLines.Count; i++)
                        {
                            var signalProcessingLine = inputSource.ProcessingLines[i];

                            // Signal-generator lines get no row, but the index still advances, so
                            // the lines after them keep their positional pairing with the links.
                            if (signalProcessingLine is Blocks.SignalGeneratorSignalProcessingLine)
                            {
                                continue;
                            }

                            string inputName;

                            if (signalProcessingLine is SourceSelectorSignalProcessingLine sspl)
                            {
                                var vmodel = ViewModelManager.GetViewModel<SourceSelectorSignalProcessingLineViewModel>(sspl);
                                // A selector line is named from its active source and user-facing
                                // index. Without a registered view model, the name is N/D.
                                inputName = vmodel != null ? SourceToDescriptionConverter.Default.Convert(new object[] { vmodel.CurrentlyActiveSource, vmodel.GlobalIndexForUser }, null, null, null).ToString() : "N/D";
                            }
                            else
                                inputName = "Player";

                            // Separate from the name above, a display name is derived from the
                            // line's global index.
                            var inputNameForUsers = string.Format("{0}", InputSourceIdToDisplayNameConverter.Default.Convert(signalProcessingLine.GlobalIndex, typeof(string), null, null));

                            list.Add(new InputDetails(signalProcessingLine.GlobalIndex, inputName, this, signalProcessingLine, inputNameForUsers));
                        }

                        return list;
                    }

                    // Assigned inside the lock, so the disposal in DisposeManagedResources, which
                    // takes the same lock, always works on the current list.
                    this.Inputs = GetInputDetails().AsReadOnly();
                }
            }

            // Raised after the locks are released.
            this.NotifyOfPropertyChange(() => Inputs);
        }

        /// <summary>
        /// Sets the outputs of this matrix.
        /// </summary>
        private void setSpeakersDetails()
        {
            if (this.Disposing || ViewModelManager.IsEmptying)
            {
                return;
            }

            // Running row offset where the next visible speaker starts in the grid.
            var rows = 0;
            // Starts at -1 and is incremented for every speaker, hidden or not. It therefore stays
            // equal to the speaker's position in Model.Speakers and in InputMatrix.Outputs.
            var speakerIndex = -1;

            // Counts speakers that have any visible way; for visible ways per speaker of 2, 0 and
            // 3, the count is 2.
            lock (m_availableOutputLock)
                this.m_availableOutputs = this.Model.Speakers.Count(o => o.Ways.Count(x => x.State.IsVisible) > 0);

            lock (m_speakersConfigLock)
            {
                foreach (var item in this.Outputs)
                {
                    item.Dispose();
                }

                var newOutputs = new List<SpeakerDetails>();
                foreach (var speaker in this.Model.Speakers)
                {
                    speakerIndex++;

                    // If the number of non-visible ways are not equal to total ways then this
                    // speaker has some visible ways...
                    var nonVisibleWays = speaker.Ways.Count(x => !x.State.IsVisible);
                    var visibleWaysCount = speaker.Ways.Count - nonVisibleWays;

                    // A speaker whose ways are all hidden gets no row block. For visible counts 2,
                    // 0 and 3, the entries are (row 0, 2 ways, speaker 0) and (row 2, 3 ways,
                    // speaker 2), and rows ends at 5.
                    if (visibleWaysCount > 0)
                    {
                        newOutputs.Add(new SpeakerDetails(this, rows, visibleWaysCount, speakerIndex, this.Model.InputMatrix.Outputs[speakerIndex].Links));
                        rows += visibleWaysCount;
                    }
                }

                this.Outputs = newOutputs.AsReadOnly();
                // Inputs depend on Outputs[0], so they are rebuilt only after the new outputs are
                // in place. This call takes m_availableOutputLock while m_speakersConfigLock is
                // still held.
                this.SetInputDetails();
            }

            // Notifications run once both lists are rebuilt and the lock is released. Inputs is
            // raised here as well as inside SetInputDetails.
            this.NotifyOfPropertyChange(() => this.AvailableOutputs);
            this.NotifyOfPropertyChange(() => this.Inputs);
            this.NotifyOfPropertyChange(() => this.Outputs);
            this.NotifyOfPropertyChange(() => OutputsRowsDefinitions);
        }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Unsubscribes from the same source-selector lines that OnModelAssigned subscribed to,
            // checking the model and its source for null.
            var model = this.Model;
            if(model != null)
            {
                var source = model.InputSource;

                if(source != null)
                {
                    foreach (var item in source.ProcessingLines)
                    {
                        if (item is SourceSelectorSignalProcessingLine sspl)
                        {
                            sspl.SourceSelector.PropertyChanged -= this.SourceSelector_PropertyChanged;
                        }
                    }
                }
            }

            if (this.InputMatrixModel != null)
            {
                this.InputMatrixModel.Peak.CollectionChanged -= this.OnPeakCollectionChanged;
                this.InputMatrixModel.Rms.CollectionChanged -= this.OnRmsCollectionChanged;
                // Cleared after its Peak and Rms handlers are removed.
                this.InputMatrixModel = null;
            }

            // Each list is disposed under the same lock that guards its rebuild, taking the locks
            // one at a time.
            lock (m_speakersConfigLock)
            {
                foreach (var item in this.Outputs)
                {
                    item.Dispose();
                }
            }

            lock (m_availableOutputLock)
            {
                foreach (var item in this.Inputs)
                {
                    item.Dispose();
                }
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// When the model is assigned.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            this.InputMatrixModel = this.Model.InputMatrix;
            // Builds the outputs and, through them, the inputs before any change handlers are
            // attached.
            this.setSpeakersDetails();
            
            foreach (var line in this.Model.InputSource.ProcessingLines)
            {
                if (line is SourceSelectorSignalProcessingLine sspl)
                {
                    sspl.SourceSelector.PropertyChanged += this.SourceSelector_PropertyChanged;
                }
            }
            if (this.InputMatrixModel != null)
            {
                this.InputMatrixModel.Peak.CollectionChanged += this.OnPeakCollectionChanged;
                this.InputMatrixModel.Rms.CollectionChanged += this.OnRmsCollectionChanged;
            }
            else
            {
                // Raised when the model has no input matrix. In that case the meter subscriptions
                // above are not made.
                throw new InvalidCastException(" InpuMatrixViewModel MUST have a InputMatrix as Model assigned.");
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the name to display.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return "Matrix";
            }
        }

        
        /// <summary>
        /// Gets the vmeters peak view model.
        /// </summary>
        public IEnumerable<MeterViewModel> VMeterPeak
        {
            get
            {
                // Returns a lazy iterator, so the visibility test runs when the view enumerates
                // it, not when the property is read.
                return this.GetVMeterPeak();
            }
        }

        /// <summary>
        /// Gets the vmeters rms view model.
        /// </summary>
        public IEnumerable<MeterViewModel> VMeterRms
        {
            get
            {
                return this.GetVMeterRms();
            }
        }

        /// <summary>
        /// Gets the number of outputs currently available.
        /// </summary>
        public int AvailableOutputs
        {
            get
            {
                // Read under the same lock that setSpeakersDetails writes it under.
                lock (m_availableOutputLock)
                {
                    return this.m_availableOutputs;
                }
            }
        }

        /// <summary>
        /// Provides a list of inputs and their detals used in hadling this matrix.
        /// </summary>
        public IReadOnlyList<InputDetails> Inputs { get; private set; }

        /// <summary>
        /// Provides a list of speakers and their detals used in hadling this matrix.
        /// </summary>
        public IReadOnlyList<SpeakerDetails> Outputs { get; private set; }

        
        /// <summary>
        /// Pre Matrix
        /// </summary>
        public PreMatrixViewModel PreMatrix
        {
            get
            {
                // Looks up the view model registered for the same InputMatrix model.
                return ViewModelManager.GetViewModel<PreMatrixViewModel>(this.InputMatrixModel);
            }
        }

        /// <summary>
        /// Gets a string defining the NxM input/output editor grid.
        /// </summary>
        public string RowsDefinitions
        {
            get
            {
                // Produces one star-sized row per input: *,*,* for three inputs and an empty
                // string for none.
                return string.Join(",", Enumerable.Repeat("*", Inputs.Count).ToArray());
            }
        }

        /// <summary>
        /// Gets a string defining the NxM input/output editor grid.
        /// </summary>
        public string OutputsRowsDefinitions
        {
            get
            {
                // Rows are counted per visible way, not per speaker; visible ways of 2 and 3 give
                // five stars.
                var value = this.Outputs.Sum(item => item.WayCount);

                return string.Join(",", Enumerable.Repeat("*", value).ToArray());
            }
        }

        /// <summary>
        /// Gets or sets the input matrix model.
        /// </summary>
        public InputMatrix InputMatrixModel { get; private set; }


        /// <summary>
        /// Gets or sets the value indicating whether knobs should show their alternative colored visualization.
        /// </summary>
        public bool KnobVisualState { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the observable collection of vmetersPeak.
        /// </summary>
        /// <returns>Observable collection of vmetersPeak.</returns>
        public IEnumerable<MeterViewModel> GetVMeterPeak()
        {
            // Peak entries are matched by position to InternalRouting.Speakers, and an entry is
            // yielded only when that speaker has a visible way. For Peak p0, p1, p2 and visible
            // ways 1, 0 and 2, the result is p0 and p2.
            var rootEntity = this.RootEntity;

            var visibleWaysIndex = 0;
            foreach (var item in this.InputMatrixModel.Peak)
            {
                // A speaker whose Ways is null yields nothing for its entry.
                if (rootEntity.InternalRouting.Speakers[visibleWaysIndex].Ways != null && 
                    rootEntity.InternalRouting.Speakers[visibleWaysIndex].Ways.Count(x => x.State.IsVisible) > 0)
                {
                    yield return ViewModelManager.GetViewModel<MeterViewModel>(item);
                }

                visibleWaysIndex++;
            }
        }

        /// <summary>
        /// Yields the first AvailableOutputs entries of Rms with no per-speaker visibility test;
        /// with two speakers visible and four entries, the first two are returned. AvailableOutputs
        /// is read under its lock on every step.
        /// </summary>
        public IEnumerable<MeterViewModel> GetVMeterRms()
        {
            var visibleWaysIndex = 0;
            foreach (var item in this.InputMatrixModel.Rms)
            {
                if (visibleWaysIndex >= this.AvailableOutputs)
                {
                    break;
                }

                yield return ViewModelManager.GetViewModel<MeterViewModel>(item);
                visibleWaysIndex++;
            }
        }


        /// <summary>
        /// Resets GainTooltip used for visualization.
        /// </summary>
        public void ResetKnobVisualization()
        {
            // Publishes a plain string message, so only subscribers that handle string messages
            // receive it.
            m_eventAggregator.Publish("ResetKnobVisualization");
        }

        /// <summary>
        /// Sets the matrix in First to All (Higher gain channel) mode.
        /// </summary>
        public void SetFirstToAll()
        {
            // The confirmation defaults to Cancel, and only a Cancel answer stops the change; Yes
            // and No both go on to apply the preset.
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrix),
                LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrixTitle),
                AdvancedMessageBoxButton.YesNoCancel,
                MessageBoxImage.Warning,
                AdvancedMessageBoxResult.Cancel) == AdvancedMessageBoxResult.Cancel)
            {
                return;
            }

            this.InputMatrixModel.SetPreset(InputMatrix.MatrixPresetEnum.FirstToAll);
        }

        /// <summary>
        /// Sets the matrix in identity mode.
        /// </summary>
        public void SetIdentity()
        {
            // Same confirmation as SetFirstToAll: only Cancel stops; Yes or No applies the
            // Identity preset.
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrix),
                LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrixTitle),
                AdvancedMessageBoxButton.YesNoCancel,
                MessageBoxImage.Warning,
                AdvancedMessageBoxResult.Cancel) == AdvancedMessageBoxResult.Cancel)
            {
                return;
            }

            this.InputMatrixModel.SetPreset(InputMatrix.MatrixPresetEnum.Identity);
        }

        /// <summary>
        /// Sets the matrix in mute mode.
        /// </summary>
        public void SetMute()
        {
            // Only Cancel stops; Yes or No applies the Mute preset to the matrix model.
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrix),
                LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrixTitle),
                AdvancedMessageBoxButton.YesNoCancel,
                MessageBoxImage.Warning,
                AdvancedMessageBoxResult.Cancel) == AdvancedMessageBoxResult.Cancel)
            {
                return;
            }

            this.InputMatrixModel.SetPreset(InputMatrix.MatrixPresetEnum.Mute);
        }

        /// <summary>
        /// Sets the matrix in Second to All (Higher gain channel) mode.
        /// </summary>
        public void SetSecondToAll()
        {
            // Only Cancel stops; Yes or No applies the SecondToAll preset.
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrix),
              LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ApplyMatrixTitle),
              AdvancedMessageBoxButton.YesNoCancel,
              MessageBoxImage.Warning,
              AdvancedMessageBoxResult.Cancel) == AdvancedMessageBoxResult.Cancel)
            {
                return;
            }

            this.InputMatrixModel.SetPreset(InputMatrix.MatrixPresetEnum.SecondToAll);
        }
        #endregion
    }
}
