/*
 * Models one crossover filter of a KDSP output equalizer channel, selected by its Kind, as four
 * remoteable components (alignment, enable, frequency, slope) plus the inherited locking
 * component. Each component is created in InitializeComponents and sends its own device command
 * when its value is pushed. An alignment change swaps the state details that bound frequency and
 * slope and invalidates the cached coefficients. Device status, presets and locking tables are all
 * indexed by _GetId into per-channel collections. GetStatus and SetStatus persist the editable
 * values, and SetStatus accepts either registry keys or a byte buffer in one of two field orders.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Graphics;
using DalroVio.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;

using static DalroVio.Extensions.EnumExtensions;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    public sealed class CrossoverFilter : KDSPOutputEqualizerFilter, ICrossoverFilter
    {
        #region Fields
        /// <summary>
        /// Delay and deadline flag passed only with the locking command in CreateLockingComponent;
        /// the four parameter commands are invoked without them.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);
        private const bool RESET_DEADLINE = false;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Set once by the constructor; it picks this filter's slot through _GetId and is also an
        /// input to ComputeCoefficients and GetCacheKey.
        /// </summary>
        public CrossoverFilterKind Kind { get; private set; }

        IEditableComponent<CrossoverFilterAlignment> ICrossoverFilter.Alignment => Alignment;
        #endregion Properties

        #region IEqualizerFilter implementation
        /// <summary>
        /// The id is always derived from Kind, so writes through the interface are discarded.
        /// </summary>
        int IEqualizerFilter.Id
        {
            get => _GetId();
            set {}
        }
        IEditableComponent<double> IEqualizerFilter.Frequency => Frequency;
        IEditableComponent<double> IEqualizerFilter.Slope => Slope;
        /// <summary>
        /// Always reports true, and writes are ignored.
        /// </summary>
        bool IEqualizerFilter.IsAvailable { get => true; set {} }
        IEditableComponent<bool> IEqualizerFilter.Enable => Enable;
        #endregion

        #region Components
        public RemoteableComponent.WithCommand<CrossoverFilterAlignment> Alignment { get; private set; }
        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        public RemoteableComponent.WithCommand<double> Slope { get; private set; }
        public RemoteableComponent.WithCommand<double> Frequency { get; private set; }
        #endregion Components

        #region Initialization
        /// <summary>
        /// Stores only the kind; the component properties stay null until InitializeComponents
        /// runs, which is why IsEnabled and Reset check them for null.
        /// </summary>
        internal CrossoverFilter(CrossoverFilterKind kind)
        {
            this.Kind = kind;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gives the GetComponents iterator access to the base list, so base components are yielded
        /// before this filter's own.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

        #region Command properties
        /// <summary>
        /// Both FIR variants count as one group, so switching between FIR and FIRPreciseDecay
        /// leaves the frequency state details unchanged.
        /// </summary>
        private static bool IsFIR(CrossoverFilterAlignment alignment)
        {
            return alignment == CrossoverFilterAlignment.FIR || alignment == CrossoverFilterAlignment.FIRPreciseDecay;
        }
        /// <summary>
        /// Used as the guard for every command component and synchronization request; it is false
        /// while the owning module's amplifier reports IsInitializing. Any null link in
        /// Layer.Equalizer.Channel.Module makes it throw.
        /// </summary>
        private bool IsNotInitializing()
        {
            var module = Layer.Equalizer.Channel.Module;
            RemoteableEntity amplifier = module.Amplifier;

            if (amplifier.IsInitializing)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Entering LinkwitzRileyDeadline loads the Linkwitz-Riley slope details, and leaving it
        /// restores the general slope details; a move between two other alignments keeps the
        /// current ones. Frequency follows the FIR group the same way, so FIR to FIRPreciseDecay
        /// swaps nothing. Both components are re-evaluated on every change so their values are
        /// checked against whatever range now applies.
        /// </summary>
        private void OnAlignmentEditableStateChanged(CrossoverFilterAlignment oldValue, CrossoverFilterAlignment newValue)
        {
            if(newValue == CrossoverFilterAlignment.LinkwitzRileyDeadline)
            {
                Slope.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverLinkwitzRileySlopeStateDescriptor.Instance));
            }
            else if(oldValue == CrossoverFilterAlignment.LinkwitzRileyDeadline)
            {
                Slope.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance));
            }

            Slope.ReEvaluateEditableState();
            Slope.ReEvaluateRemoteState();

            if (IsFIR(newValue) && !IsFIR(oldValue))
            {
                Frequency.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFIRFrequencyStateDescriptor.Instance));
            }
            else if(IsFIR(oldValue) && !IsFIR(newValue))
            {
                Frequency.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance));
            }

            Frequency.ReEvaluateEditableState();
            Frequency.ReEvaluateRemoteState();

            // Alignment is an input to ComputeCoefficients, so any change makes the cached
            // coefficients stale.
            InvalidateCoefficients();
        }
        /// <summary>
        /// Enable is left out, since a boolean has no range to recheck after a state-details swap.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            Alignment.ReEvaluateEditableState();
            Frequency.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }
        #endregion

        #region Parameter management
        /// <summary>
        /// Called only from SetStatus. Alignment is assigned first, so its change handler can swap
        /// the frequency and slope details before the new frequency and slope are written and then
        /// re-evaluated.
        /// </summary>
        private void SetFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            this.Alignment.EditableState = alignment;
            this.Frequency.EditableState = frequency;
            this.Slope.EditableState = slope;
            this.Enable.EditableState = enable;

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Records what the device reports without sending any command; used by the channel status
        /// handler.
        /// </summary>
        private void SetRemoteFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            this.Alignment.UpdateRemoteState(alignment);
            this.Frequency.UpdateRemoteState(frequency);
            this.Slope.UpdateRemoteState(slope);
            this.Enable.UpdateRemoteState(enable);
        }
        #endregion
        #endregion

        #region Internal methods
        /// <summary>
        /// Maps Kind to a table slot: an underlying Kind value of 0 gives 1 and a value of 1 gives
        /// 0. The same index is used for commands, presets, locking and status.
        /// </summary>
        internal int _GetId()
        {
            return 1 - (int)Kind;
        }

        /// <summary>
        /// Built from editable rather than remote state, so plotted responses follow local edits
        /// before the device confirms them.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Crossover.GetCoefficients(
                this.Alignment.EditableState,
                this.Kind,
                this.Frequency.EditableState,
                this.Slope.EditableState);
        }
        #endregion

        #region KDSPOutputEqualizerFilter implementation

        /// <summary>
        /// When the locking value is pushed, it looks for a KDSPAmplifier ancestor and does nothing
        /// if there is none. Otherwise it reads the channel's whole locking set, overwrites only
        /// this filter's slot, and sends the full set with the fixed delay.
        /// </summary>
        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand<LockingType>(
                this,
                Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(CrossoverLockingStateDescriptor.Instance),
                (value) =>
                {
                    var amplifier = this.ParentOrDefault<KDSPAmplifier>();
                    if (amplifier is not null)
                    {
                        var channel = Layer.Equalizer.Channel;
                        ChannelLockingParametersCollection parameters = channel._GetChannelLockingParameters();
                        parameters.CrossoverFilters[this._GetId()] = value;
                        amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(channel._GetDSPIdentifier(), parameters), m_InvokeDelay, RESET_DEADLINE);
                    }
                });
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in this.GetBaseComponents())
            {
                yield return component;
            }

            yield return Alignment;
            yield return Enable;
            yield return Frequency;
            yield return Slope;
        }

        /// <summary>
        /// Lowercases the kind description for use in mid-sentence text, while GetContainerName
        /// keeps its casing.
        /// </summary>
        protected override string GetContainerDescription() => "The " + Kind.GetDescription().ToLower() + " crossover filter";
        protected override string GetContainerName() => Kind.GetDescription() + " crossover filter";

        /// <summary>
        /// Proxies Enable. Before the components exist it reads as true, and writes are dropped.
        /// </summary>
        public override bool IsEnabled
        {
            get => Enable?.EditableState ?? true;
            set
            {
                if (Enable != null)
                {
                    Enable.EditableState = value;
                }
            }
        }

        /// <summary>
        /// Runs the base initialization first, then rejects placement outside an equalizer layer.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            if (Layer.Equalizer == null)
            {
                throw new InvalidOperationException("A crossover filter can only be defined inside a KDSPOutputEqualizer");
            }
        }

        /// <summary>
        /// Each component receives this filter as owner, state details from the equalizer's
        /// descriptor, a command lambda, the initialization guard and a display name. Each lambda
        /// casts the module amplifier to KDSPAmplifier and sends the channel DSP identifier, the id
        /// as a byte and the new value. Frequency and slope always start with the general
        /// descriptors; only the alignment handler swaps them later.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var equalizer = Layer.Equalizer;
            #region Command properties definition
            Alignment = new RemoteableComponent.WithCommand<CrossoverFilterAlignment>(
                this,
                equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetAlignment(equalizer.Channel._GetDSPIdentifier(), (byte)this._GetId(), value)),
                this.IsNotInitializing,
                "Crossover filter alignment");

            Enable = new RemoteableComponent.WithCommand<bool>(
                this,
                equalizer.GetStateDetails<BooleanStateDetails>(CrossoverEnableStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetEnable(equalizer.Channel._GetDSPIdentifier(), (byte)this._GetId(), value)),
                this.IsNotInitializing,
                "Crossover filter enable");

            Frequency = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetFrequency(equalizer.Channel._GetDSPIdentifier(), (byte)this._GetId(), value)),
                this.IsNotInitializing,
                "Crossover filter frequency");

            Slope = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetSlope(equalizer.Channel._GetDSPIdentifier(), (byte)this._GetId(), value)),
                this.IsNotInitializing,
                "Crossover filter slope");
            #endregion
            #region Event handling
            // The generator starts flat if the filter starts disabled, and the Enable handler
            // below keeps it in step, so a disabled filter plots a flat response.
            var generator = (EditableFilterFrequencyResponseGenerator)this.FrequencyResponseGenerator;
            generator.UseFlatSamples = !Enable.EditableState;

            // The handler assumes the event args are the typed PropertyChangedEventArgs; any other
            // args type makes the cast throw.
            Alignment.ExecuteOnEditableStateChanged((s, e)
                =>
                {
                    var eAsEditableStateChanged = (PropertyChangedEventArgs<CrossoverFilterAlignment>)e;
                    OnAlignmentEditableStateChanged(eAsEditableStateChanged.OldValue, eAsEditableStateChanged.NewValue);
                });
            Enable.ExecuteOnEditableStateChanged((s, e) =>
                {
                    var eAsEditableStateChanged = (PropertyChangedEventArgs<bool>)e;
                    generator.UseFlatSamples = !eAsEditableStateChanged.NewValue;
                    // Raised because IsEnabled reads from Enable and has no change notification of
                    // its own.
                    OnPropertyChanged(nameof(IsEnabled));
                });
            // Frequency and slope use the base invalidation directly, whereas alignment goes
            // through its handler, which also swaps state details before invalidating.
            Frequency.PropertyChanged += base.InvalidateOnParameterChanged;
            Slope.PropertyChanged += base.InvalidateOnParameterChanged;
            #endregion

            #region Automatic synchronization
            Alignment.RequestSynchronizeOnEditableStateChanging(
                this.IsNotInitializing);

            Enable.RequestSynchronizeOnEditableStateChanging(
                this.IsNotInitializing);

            Frequency.RequestSynchronizeOnEditableStateChanging(
                this.IsNotInitializing);

            Slope.RequestSynchronizeOnEditableStateChanging(
                this.IsNotInitializing);

            // Locking gets the same guard, passed as a lambda instead of a method group.
            Locking.RequestSynchronizeOnEditableStateChanging(
                () => this.IsNotInitializing());
            #endregion
        }

        /// <summary>
        /// Reads this filter's slot. Alignment is set before slope and frequency so that a
        /// state-details swap happens before those values are checked. Locking comes from the
        /// separate locking table at the same index.
        /// </summary>
        protected override void OnImportParameters(ChannelParametersCollection collection)
        {
            var filterParameters = collection.CrossoverFilters[this._GetId()];
            this.Enable.EditableState = filterParameters.IsEnabled;
            this.Alignment.EditableState = filterParameters.Alignment;
            this.Slope.EditableState = filterParameters.Slope;
            this.Frequency.EditableState = filterParameters.Frequency;
            this.Locking.EditableState = collection.Locking.CrossoverFilters[this._GetId()];
        }

        /// <summary>
        /// Marks every remote value, including locking, as unknown once the link is lost.
        /// </summary>
        protected override void OnLinkDown()
        {
            this.Alignment.InvalidateRemoteState();
            this.Enable.InvalidateRemoteState();
            this.Frequency.InvalidateRemoteState();
            this.Slope.InvalidateRemoteState();

            this.Locking.InvalidateRemoteState();
        }

        protected override void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            collection.CrossoverFilters[this._GetId()] = this.Locking.EditableState;
        }

        /// <summary>
        /// Slope and frequency are narrowed by casting to Int16, which truncates, so a frequency of
        /// 80.7 is stored as 80. The locking slot is written into the same collection through the
        /// base helper.
        /// </summary>
        protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
            var crossoverFilter = collection.CrossoverFilters[this._GetId()];
            crossoverFilter.IsEnabled = Enable.EditableState;
            crossoverFilter.Alignment = Alignment.EditableState;
            crossoverFilter.Slope = (Int16)Slope.EditableState;
            crossoverFilter.Frequency = (Int16)Frequency.EditableState;

            base._PopulateLockingParameters(collection.Locking);
        }

        /// <summary>
        /// Declares the device to match the local values without sending any command.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            this.Enable.UpdateRemoteState(this.Enable.EditableState);
            this.Alignment.UpdateRemoteState(this.Alignment.EditableState);
            this.Slope.UpdateRemoteState(this.Slope.EditableState);
            this.Frequency.UpdateRemoteState(this.Frequency.EditableState);
            this.Locking.UpdateRemoteState(this.Locking.EditableState);
        }

        /// <summary>
        /// If the device reports an alignment outside the enum, the local alignment is kept and a
        /// synchronization is requested to push it back. In that case the filter is also recorded
        /// as remotely disabled, although frequency and slope are still taken as reported. The
        /// handler always returns true.
        /// </summary>
        protected override bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var crossoverFilterState = operation.Parameters.CrossoverFilters[this._GetId()];
            bool isInvalidValue = !crossoverFilterState.Alignment.IsDefined();
            CrossoverFilterAlignment alignment;
            if(isInvalidValue)
            {
                alignment = Alignment.EditableState;

                Alignment.RequestSynchronize(alignment);
            }
            else
            {
                alignment = crossoverFilterState.Alignment;
            }
            double frequency = crossoverFilterState.Frequency;
            double slope = crossoverFilterState.Slope;
            bool isEnabled = !isInvalidValue && crossoverFilterState.IsEnabled;

            SetRemoteFilterState(alignment, frequency, slope, isEnabled);

            this.Locking.UpdateRemoteState(operation.Parameters.Locking.CrossoverFilters[this._GetId()]);

            return true;
        }

        /// <summary>
        /// Uses the same four inputs as ComputeCoefficients; Enable is excluded, so toggling it
        /// does not change the key.
        /// </summary>
        public override CacheKey GetCacheKey() => new CacheKey(this.Alignment.EditableState, this.Kind, this.Frequency.EditableState, this.Slope.EditableState);
        #endregion

        #region IStatusProvider implementation
        /// <summary>
        /// Alignment is boxed as Int16 and the others keep their own types. SetStatus unboxes
        /// exactly these types, so changing one here requires the matching change there.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus output = base.GetStatus(operation);

            output.Registry["Alignment"] = (Int16)this.Alignment.EditableState;
            output.Registry["Frequency"] = this.Frequency.EditableState;
            output.Registry["Slope"] = this.Slope.EditableState;
            output.Registry["Enable"] = this.Enable.EditableState;

            return output;
        }

        /// <summary>
        /// A null status returns only after the base has handled it. A "buf" entry that is not a
        /// byte[] sets nothing, and the registry keys are then ignored too.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            if(status == null)
            {
                return;
            }

            if (status.Registry.TryGetValue("buf", out var buffer))
            {
                if(buffer is byte[] byteBuffer)
                {
                    using (SerializationReader reader = new SerializationReader(byteBuffer))
                    {
                        CrossoverFilterAlignment alignment;
                        double frequency;
                        double slope;
                        bool enable;
                        // A leading byte of 1 selects the order alignment, frequency, slope,
                        // enable; any other value selects enable, frequency, alignment, slope.
                        if(reader.ReadByte() == 1)
                        {
                            alignment = (CrossoverFilterAlignment)reader.ReadInt16();
                            frequency = reader.ReadDouble();
                            slope = reader.ReadDouble();
                            enable = reader.ReadBoolean();
                        }
                        else
                        {
                            enable = reader.ReadBoolean();
                            frequency = reader.ReadDouble();
                            alignment = (CrossoverFilterAlignment)reader.ReadInt16();
                            slope = reader.ReadDouble();
                        }
                        SetFilterState(
                            alignment,
                            frequency,
                            slope,
                            enable);
                    }
                }
            }
            else
            {
                // Alignment is unboxed as Int16 and then converted, so the stored object must be a
                // boxed Int16, as GetStatus writes it.
                var alignment = (CrossoverFilterAlignment)(Int16)status.Registry["Alignment"];
                var frequency = (double)status.Registry["Frequency"];
                var slope = (double)status.Registry["Slope"];
                var enable = (Boolean)status.Registry["Enable"];

                SetFilterState(alignment, frequency, slope, enable);
            }
        }

        /// <summary>
        /// Null checks let Reset run before InitializeComponents. Alignment is reset first, so a
        /// state-details swap from its handler can change which defaults frequency and slope then
        /// take. Locking is not reset here.
        /// </summary>
        public override void Reset()
        {
            if (Alignment != null && Alignment.StateDetails != null)
            {
                Alignment.EditableState = Alignment.StateDetails.Default;
            }

            if (Enable != null && Enable.StateDetails != null)
            {
                Enable.EditableState = Enable.StateDetails.Default;
            }
            if (Frequency != null && Frequency.StateDetails != null)
            {
                Frequency.EditableState = Frequency.StateDetails.Default;
            }
            if (Slope != null && Slope.StateDetails != null)
            {
                Slope.EditableState = Slope.StateDetails.Default;
            }
        }
        #endregion
    }
}
