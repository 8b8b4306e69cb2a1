/*
 * Models one crossover stage of a DSP4 output channel equalizer. It exposes alignment, enable,
 * frequency and slope as remoteable components, and edits to them are sent to the parent amplifier
 * as delayed commands. InitializeComponents builds those components, wires their command senders
 * and subscribes to their changes. An alignment change swaps the slope and frequency range details
 * and invalidates coefficients, while an enable change switches the response between flat and
 * computed samples. State comes in from channel status operations, imported presets and saved
 * status registries, and goes out through preset, locking and status collections, all indexed by
 * _GetId.
 */
namespace DalroVio.Audio.Models.DSP4.OutputEqualizer
{
    using System;
    using System.Collections.Generic;
    using DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter;
    using DalroVio.Audio.Common.Equalizers.Filters;
    using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
    using DalroVio.Audio.Common.Equalizers.PointGenerators;
    using DalroVio.Audio.Common.Filters.Enums;
    using DalroVio.Audio.Common.KDSP;
    using DalroVio.Audio.Common.Operations.KDSP;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.ComponentModel;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Extensions;
    using DalroVio.FastSerialization;
    using DalroVio.Extensions;
    using IComponent = DalroVio.Entities.Components.IComponent;
    using Interfaces = DalroVio.Audio.Common.Equalizers.Interfaces;

    public sealed class CrossoverFilter : DSP4OutputEqualizerFilter, Interfaces.ICrossoverFilter
    {
        private const bool RESET_DEADLINE = false;

        public CrossoverFilterKind Kind
        {
            get;
            private set;
        }

        /// <summary>
        /// Delay passed along with every command this class sends to the parent amplifier.
        /// </summary>
        private static readonly TimeSpan
            m_InvokeDelay = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Explicit interface members hand out the same typed components under the interface's
        /// shapes, so callers of either view edit one shared state.
        /// </summary>
        IEditableComponent<CrossoverFilterAlignment> Interfaces.ICrossoverFilter.
            Alignment
        {
            get
            {
                return Alignment;
            }
        }

        /// <summary>
        /// The id is always derived from Kind through _GetId, and assignments through the interface
        /// are discarded.
        /// </summary>
        int Interfaces.IEqualizerFilter.Id
        {
            get => _GetId();
            set
            {
            }
        }

        IEditableComponent<double> Interfaces.IEqualizerFilter.Frequency
        {
            get
            {
                return Frequency;
            }
        }

        IEditableComponent<double> Interfaces.IEqualizerFilter.Slope
        {
            get
            {
                return Slope;
            }
        }

        /// <summary>
        /// Always reports the filter as available, and the setter ignores any assigned value.
        /// </summary>
        bool Interfaces.IEqualizerFilter.IsAvailable
        {
            get => true;
            set
            {
            }
        }

        IEditableComponent<bool> Interfaces.IEqualizerFilter.Enable
        {
            get
            {
                return Enable;
            }
        }

        public RemoteableComponent.WithCommand<CrossoverFilterAlignment> Alignment
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<bool> Enable
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<double> Slope
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<double> Frequency
        {
            get;
            private set;
        }

        /// <summary>
        /// Only Kind is set here; the four components stay null until InitializeComponents runs,
        /// which is why IsEnabled and Reset check for null.
        /// </summary>
        internal CrossoverFilter(CrossoverFilterKind kind)
        {
            Kind = kind;
        }

        /// <summary>
        /// Lets the GetComponents iterator yield the base components before this filter's own four.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents() =>
            base.GetComponents();

        private DSP4 GetParentAmplifier() =>
            this.Parent<DSP4>();

        /// <summary>
        /// Both FIR alignments share one frequency range, so switching between them keeps the
        /// current frequency details.
        /// </summary>
        private static bool IsFIR(CrossoverFilterAlignment alignment) =>
            alignment == CrossoverFilterAlignment.FIR_LINEAR || alignment == CrossoverFilterAlignment.FIR_MINIMUM;

        /// <summary>
        /// Used as the guard for command callbacks and synchronize requests, so values set while
        /// the parent amplifier is initializing are neither sent nor synchronized.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !GetParentAmplifier().IsInitializing;
        }

        /// <summary>
        /// The slope range changes only when entering or leaving LINKWITZ_RILEY, and the frequency
        /// range only when crossing the FIR/non-FIR boundary. For example, going from
        /// LINKWITZ_RILEY to FIR_LINEAR restores the general slope details and applies the FIR
        /// frequency details.
        /// </summary>
        private void OnAlignmentEditableStateChanged(CrossoverFilterAlignment oldValue, CrossoverFilterAlignment newValue)
        {
            if (newValue == CrossoverFilterAlignment.LINKWITZ_RILEY)
                Slope.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverLinkwitzRileySlopeStateDescriptor.Instance));
            else if (oldValue == CrossoverFilterAlignment.LINKWITZ_RILEY)
                Slope.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance));
            // Re-evaluation runs even when the details did not change, so the current slope is
            // always checked against whichever range is now active.
            Slope.ReEvaluateEditableState();

            if (IsFIR(newValue) && !IsFIR(oldValue))
                Frequency.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFIRFrequencyStateDescriptor.Instance));
            else if (IsFIR(oldValue) && !IsFIR(newValue))
                Frequency.UpdateStateDetails(Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance));
            Frequency.ReEvaluateEditableState();

            // Coefficients depend on alignment, so any alignment change discards the cached ones.
            InvalidateCoefficients();
        }

        private void ReEvaluateEditableStates()
        {
            Slope.ReEvaluateEditableState();
            Frequency.ReEvaluateEditableState();
            Alignment.ReEvaluateEditableState();
        }

        /// <summary>
        /// Alignment is assigned after frequency and slope, so its change handler swaps their range
        /// details after they already hold new values. The final ReEvaluateEditableStates call then
        /// checks all three against the resulting details.
        /// </summary>
        private void SetFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            Frequency.EditableState = frequency;
            Slope.EditableState = slope;
            Alignment.EditableState = alignment;
            Enable.EditableState = enable;

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Counterpart of SetFilterState for values reported by the device: it updates remote state
        /// only, then re-evaluates editable state against it.
        /// </summary>
        private void SetRemoteFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            Alignment.UpdateRemoteState(alignment);
            Frequency.UpdateRemoteState(frequency);
            Slope.UpdateRemoteState(slope);
            Enable.UpdateRemoteState(enable);

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Maps Kind to the index used for commands and parameter arrays, e.g. a Kind of 0 gives id
        /// 1 and a Kind of 1 gives id 0.
        /// </summary>
        internal int _GetId() => 1 - (int)Kind;

        /// <summary>
        /// Coefficients come from the local editable values, not from the remote ones, with Kind
        /// choosing the filter side.
        /// </summary>
        protected override Interfaces.IFilterCoefficients ComputeCoefficients() =>
            Crossover.GetCoefficients(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);

        /// <summary>
        /// The locking component's command callback does nothing, so locking edits are not sent by
        /// a command from this class.
        /// </summary>
        protected override RemoteableComponent<LockingType> CreateLockingComponent() =>
            new RemoteableComponent.WithCommand<LockingType>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(CrossoverLockingStateDescriptor.Instance), (_) => { });

        /// <summary>
        /// Base components come first, then alignment, enable, frequency and slope, in that order.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
                yield return component;

            yield return Alignment;
            yield return Enable;
            yield return Frequency;
            yield return Slope;
        }

        protected override string GetContainerDescription() =>
            $"The {Kind.GetDescription().ToLower()} crossover filter";

        protected override string GetContainerName() =>
            $"{Kind.GetDescription()} crossover filter";

        /// <summary>
        /// Falls back to true while Enable is still null, and setting the value before
        /// initialization is silently ignored.
        /// </summary>
        public override bool IsEnabled
        {
            get => Enable?.EditableState ?? true;
            set
            {
                if (Enable != null)
                    Enable.EditableState = value;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Runs after base initialization and rejects any placement outside an equalizer layer.
            if (Layer.Equalizer == null)
                throw new InvalidOperationException("A crossover filter can only be defined inside a DSP4OutputEqualizer");
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var equalizer = Layer.Equalizer;
            // Casting Layer.Equalizer requires a DSP4OutputEqualizer, so any other equalizer type
            // throws an InvalidCastException here.
            var identifier = (DSPChannelIdentifier)((DSP4OutputEqualizer)Layer.Equalizer).Channel.Index;

            Alignment = new RemoteableComponent.WithCommand<CrossoverFilterAlignment>(this,
                equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance), value =>
            {
                // Every command carries the channel identifier captured above plus the filter id
                // narrowed to a byte.
                GetParentAmplifier().InvokeCommand(new SetAlignment(identifier,
                    (byte)_GetId(), value), m_InvokeDelay);
            }, IsNotInitializing, "alignment");

            Enable = new RemoteableComponent.WithCommand<bool>(this,
                equalizer.GetStateDetails<BooleanStateDetails>(CrossoverEnableStateDescriptor.Instance), value =>
                {
                    var parent = GetParentAmplifier();
                    var command = new SetEnable(identifier, (byte)_GetId(), value);
                    parent.InvokeCommand(command, m_InvokeDelay);

                    // Turning the filter on re-sends slope, frequency and alignment after the
                    // enable command, in that order, using the current editable values. Turning it
                    // off sends only the enable command.
                    if (value)
                    {
                        parent.InvokeCommand(new SetSlope(identifier, (byte)_GetId(),
                            Slope.EditableState), m_InvokeDelay);
                        parent.InvokeCommand(new SetFrequency(identifier, (byte)_GetId(),
                            Frequency.EditableState), m_InvokeDelay);
                        parent.InvokeCommand(new SetAlignment(identifier, (byte)_GetId(),
                            Alignment.EditableState), m_InvokeDelay);
                    }
                }, IsNotInitializing, "enable");

            Frequency = new RemoteableComponent.WithCommand<double>(this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance), value =>
                {
                    GetParentAmplifier().InvokeCommand(new SetFrequency(identifier,
                        (byte)_GetId(), value), m_InvokeDelay);
                }, IsNotInitializing, "frequency");

            Slope = new RemoteableComponent.WithCommand<double>(this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance), value =>
                {
                    GetParentAmplifier().InvokeCommand(new SetSlope(identifier,
                        (byte)_GetId(), value), m_InvokeDelay);
                }, IsNotInitializing, "slope");

            ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !Enable.EditableState;

            // The event args are cast to the typed form to get the old and new alignment needed
            // for the range swap.
            Alignment.ExecuteOnEditableStateChanged((s, e) =>
            {
                var a = (ComponentModel.PropertyChangedEventArgs<CrossoverFilterAlignment>)e;
                OnAlignmentEditableStateChanged(a.OldValue, a.NewValue);
            });
            // A disabled filter draws flat samples, and IsEnabled is raised as changed because it
            // proxies Enable.
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                var a = (ComponentModel.PropertyChangedEventArgs<bool>)e;
                ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !a.NewValue;
                OnPropertyChanged(nameof(IsEnabled));
            });
            // Frequency and slope changes go through the shared handler that invalidates
            // coefficients.
            Frequency.PropertyChanged += InvalidateOnParameterChanged;
            Slope.PropertyChanged += InvalidateOnParameterChanged;

            // Each of the five components, including Locking, requests synchronization on an edit
            // only when not initializing.
            Alignment.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        protected override void OnImportParameters(ChannelParametersCollection collection)
        {
            // Presets hold one entry per crossover, picked by this filter's id.
            var filter = collection.CrossoverFilters[_GetId()];

            // Alignment is applied before slope and frequency, so their range details are already
            // swapped when the imported values are assigned.
            Enable.EditableState = filter.IsEnabled;
            Alignment.EditableState = filter.Alignment;
            Slope.EditableState = filter.Slope;
            Frequency.EditableState = filter.Frequency;

            Locking.EditableState = collection.Locking.CrossoverFilters[_GetId()];
        }

        /// <summary>
        /// On link loss the remote state of each component is invalidated, and the editable values
        /// are kept.
        /// </summary>
        protected override void OnLinkDown()
        {
            Alignment.InvalidateRemoteState();
            Enable.InvalidateRemoteState();
            Frequency.InvalidateRemoteState();
            Slope.InvalidateRemoteState();
            Locking.InvalidateRemoteState();
        }

        protected override void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            collection.CrossoverFilters[_GetId()] = Locking.EditableState;
        }

        protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
            var filter = collection.CrossoverFilters[_GetId()];

            filter.IsEnabled = Enable.EditableState;
            filter.Alignment = Alignment.EditableState;
            // The casts truncate toward zero, e.g. a frequency of 80.7 is stored as 80.
            filter.Slope = (short)Slope.EditableState;
            filter.Frequency = (short)Frequency.EditableState;

            // Preset population also writes this filter's locking value into the nested locking
            // collection.
            _PopulateLockingParameters(collection.Locking);
        }

        /// <summary>
        /// Copies every local value, including Locking, into remote state so both sides match.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState(Enable.EditableState);
            Alignment.UpdateRemoteState(Alignment.EditableState);
            Slope.UpdateRemoteState(Slope.EditableState);
            Frequency.UpdateRemoteState(Frequency.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        protected override bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var crossoverFilter = operation.Parameters.CrossoverFilters[_GetId()];

            // If the device reports an undefined alignment, the local alignment is kept and pushed
            // back with a synchronize request, and the filter is treated as disabled remotely.
            var alignmentIsDefined = crossoverFilter.Alignment.IsDefined();
            var alignment = alignmentIsDefined ? crossoverFilter.Alignment : Alignment.EditableState;
            if (!alignmentIsDefined)
                Alignment.RequestSynchronize(alignment);

            var frequency = crossoverFilter.Frequency;
            var slope = crossoverFilter.Slope;
            var isEnabled = alignmentIsDefined && crossoverFilter.IsEnabled;

            SetRemoteFilterState(alignment, frequency, slope, isEnabled);

            Locking.UpdateRemoteState(operation.Parameters.Locking.CrossoverFilters[_GetId()]);

            // Always reports the operation as handled.
            return true;
        }

        /// <summary>
        /// The key holds the same four inputs ComputeCoefficients uses.
        /// </summary>
        public override CacheKey GetCacheKey() => new CacheKey(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);

        public override DalroVio.Entities.BaseStatus GetStatus(DalroVio.Entities.StatusOperation operation)
        {
            var status = base.GetStatus(operation);

            // Alignment is stored as a short, and the registry path in SetStatus unboxes it
            // through short before casting back.
            status.Registry["Alignment"] = (short)Alignment.EditableState;
            status.Registry["Frequency"] = Frequency.EditableState;
            status.Registry["Slope"] = Slope.EditableState;
            status.Registry["Enable"] = Enable.EditableState;

            return status;
        }

        public override void SetStatus(DalroVio.Entities.BaseStatus status,
            DalroVio.Entities.StatusOperation operation)
        {
            base.SetStatus(status, operation);

            // Base status is applied before the null check, so a null status still reaches the
            // base.
            if (status == null)
                return;

            // A packed "buf" entry takes precedence, and the individual registry keys are read
            // only when it is absent.
            if (status.Registry.TryGetValue("buf", out var value))
            {
                if (value is byte[] bytes)
                {
                    using (var reader = new SerializationReader(bytes))
                    {
                        CrossoverFilterAlignment alignment;
                        double frequency;
                        double slope;
                        var enable = false;

                        var version = reader.ReadByte();
                        // Version 1 holds alignment, frequency and slope with no enable flag, so
                        // enable stays false. Any other version byte is read as enable, frequency,
                        // alignment, then slope.
                        if (version == 1)
                        {
                            alignment = (CrossoverFilterAlignment)reader.ReadInt16();
                            frequency = reader.ReadDouble();
                            slope = reader.ReadDouble();
                        }
                        else
                        {
                            enable = reader.ReadBoolean();
                            frequency = reader.ReadDouble();
                            alignment = (CrossoverFilterAlignment)reader.ReadInt16();
                            slope = reader.ReadDouble();
                        }

                        SetFilterState(alignment, frequency, slope, enable);
                    }
                }
            }
            else
            {
                // Unboxing casts need exactly these stored types, and a missing key throws from
                // the indexer.
                var alignment = (CrossoverFilterAlignment)(short)status.Registry["Alignment"];
                var frequency = (double)status.Registry["Frequency"];
                var slope = (double)status.Registry["Slope"];
                var isEnabled = (bool)status.Registry["Enable"];

                SetFilterState(alignment, frequency, slope, isEnabled);
            }
        }

        /// <summary>
        /// Each component returns to its descriptor default, and the null checks let Reset run
        /// before initialization. Locking is left unchanged.
        /// </summary>
        public override void Reset()
        {
            if (Alignment != null)
            {
                if (Alignment.StateDetails != null)
                    Alignment.EditableState = Alignment.StateDetails.Default;
            }

            if (Enable != null)
            {
                if (Enable.StateDetails != null)
                    Enable.EditableState = Enable.StateDetails.Default;
            }

            if (Frequency != null)
            {
                if (Frequency.StateDetails != null)
                    Frequency.EditableState = Frequency.StateDetails.Default;
            }

            if (Slope != null)
            {
                if (Slope.StateDetails != null)
                    Slope.EditableState = Slope.StateDetails.Default;
            }
        }
    }
}
