/*
 * Models one crossover filter of a KDSP output equalizer, exposing alignment, enable, frequency
 * and slope as remoteable components. Each component also keeps a remote state, and the inherited
 * locking component works the same way. Editable changes are sent to the amplifier as commands
 * addressed by the channel's DSP identifier and this filter's id. Device status updates write only
 * the remote states, while presets, status snapshots and resets write the editable states. The
 * components exist only after InitializeComponents runs, which needs Layer.Equalizer to be a
 * KDSPOutputEqualizer. Alignment changes swap the slope and frequency state details and invalidate
 * the cached coefficients.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    /// <summary>
    /// Represents a crossover filter.
    /// </summary>
    public sealed class CrossoverFilter : KDSPOutputEqualizerFilter, ICrossoverFilter
    {
        #region Constants

        /// <summary>
        /// Used only by the locking command sent from CreateLockingComponent. The alignment,
        /// enable, frequency and slope commands are invoked without a delay argument.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250); // If we change more filters, we want to batch all changes before resetting the deadline

        /// <summary>
        /// Passed as the resetDeadline argument, together with m_InvokeDelay, when the locking
        /// command is invoked.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        #endregion


        #region Properties

        /// <summary>
        /// The kind of this filter.
        /// </summary>
        public CrossoverFilterKind Kind
        {
            get;
            private set;
        }

        #endregion


        #region Explicit implementations

        IRemoteableComponent<CrossoverFilterAlignment> ICrossoverFilter.Alignment
        {
            get
            {
                return Alignment;
            }
        }

        /// <summary>
        /// The id is always derived from Kind through _GetId, so the setter discards any assigned
        /// value.
        /// </summary>
        int IEqualizerFilter.Id
        {
            get
            {
                return _GetId();
            }
            set
            {
            }
        }

        IRemoteableComponent<double> IEqualizerFilter.Frequency
        {
            get
            {
                return Frequency;
            }
        }

        IRemoteableComponent<double> IEqualizerFilter.Slope
        {
            get
            {
                return Slope;
            }
        }

        /// <summary>
        /// Always reported as available, and the setter ignores assignments.
        /// </summary>
        bool IEqualizerFilter.IsAvailable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        IRemoteableComponent<bool> IEqualizerFilter.Enable
        {
            get
            {
                return Enable;
            }
        }

        #endregion


        #region Components

        /// <summary>
        /// Gets the component that represents the alignment of this filter.
        /// </summary>
        public RemoteableComponent.WithCommand<CrossoverFilterAlignment> Alignment
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the component that represents whether this filter is enabled.
        /// </summary>
        public RemoteableComponent.WithCommand<bool> Enable
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the component that represents the slope of this filter.
        /// </summary>
        public RemoteableComponent.WithCommand<double> Slope
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the component that represents the frequency of this filter.
        /// </summary>
        public RemoteableComponent.WithCommand<double> Frequency
        {
            get;
            private set;
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Only Kind is set here. The component properties stay null until InitializeComponents
        /// runs, which is why Reset and Disable check them for null.
        /// </summary>
        internal CrossoverFilter(CrossoverFilterKind kind)
        {
            // Set required initialization properties
            Kind = kind;
        }

        #endregion


        #region Helpers

        /// <summary>
        /// Lets the iterator in GetComponents enumerate the base components through an ordinary
        /// method call instead of a base access inside the iterator block.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Both FIR alignments share the FIR frequency state details. A change between the two of
        /// them therefore swaps no frequency details in OnAlignmentEditableStateChanged.
        /// </summary>
        private static bool IsFIR(CrossoverFilterAlignment alignment)
        {
            return alignment == CrossoverFilterAlignment.FlatFIR || alignment == CrossoverFilterAlignment.FlatLinearPhaseFIR;
        }

        /// <summary>
        /// Walks equalizer, channel, module and amplifier, casting at two steps, so it throws if
        /// the equalizer or amplifier has another type. It gates commands and synchronization
        /// requests, so values loaded while the amplifier initializes are not sent back to it.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !((KDSPAmplifier) ((KDSPOutputEqualizer) Layer.Equalizer).Channel.Module.Amplifier).IsInitializing;
        }

        /// <summary>
        /// Swaps state details only when a boundary is crossed. For example, going from
        /// LinkwitzRiley to any other alignment restores the general slope details. Going from
        /// FlatFIR to LinkwitzRiley replaces the slope details and restores the general frequency
        /// details. Both components are re-evaluated even when nothing was swapped, so their states
        /// are checked against whichever details now apply.
        /// </summary>
        private void OnAlignmentEditableStateChanged(CrossoverFilterAlignment oldValue, CrossoverFilterAlignment newValue)
        {
            // Check to see if we should refresh the slope state details
            if (newValue == CrossoverFilterAlignment.LinkwitzRiley)
            {
                Slope.UpdateStateDetails((IStateDetails<double>) Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverLinkwitzRileySlopeStateDescriptor.Instance));
            }
            else if (oldValue == CrossoverFilterAlignment.LinkwitzRiley)
            {
                Slope.UpdateStateDetails((IStateDetails<double>) Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance));
            }
            Slope.ReEvaluateEditableState();
            Slope.ReEvaluateRemoteState();

            // Check to see if we should refresh the frequency state details
            if (IsFIR(newValue) && !IsFIR(oldValue))
            {
                Frequency.UpdateStateDetails((IStateDetails<double>) Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFIRFrequencyStateDescriptor.Instance));
            }
            else if (IsFIR(oldValue) && !IsFIR(newValue))
            {
                Frequency.UpdateStateDetails((IStateDetails<double>) Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance));
            }
            Frequency.ReEvaluateEditableState();
            Frequency.ReEvaluateRemoteState();

            // Recompute response
            InvalidateCoefficients();
        }

        private void ReEvaluateEditableStates()
        {
            Alignment.ReEvaluateEditableState();
            Frequency.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }

        /// <summary>
        /// Alignment is assigned first, so its change handler has already swapped the frequency and
        /// slope state details before those two values are written. The final re-evaluation covers
        /// alignment, frequency and slope, but not enable.
        /// </summary>
        private void SetFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            Alignment.EditableState = alignment;
            Frequency.EditableState = frequency;
            Slope.EditableState = slope;
            Enable.EditableState = enable;

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Touches only remote states, so no editable change handler runs and no command is sent to
        /// the amplifier.
        /// </summary>
        private void SetRemoteFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable)
        {
            Alignment.UpdateRemoteState(alignment);
            Frequency.UpdateRemoteState(frequency);
            Slope.UpdateRemoteState(slope);
            Enable.UpdateRemoteState(enable);
        }

        #endregion


        /// <summary>
        /// Maps Kind to the filter's index in the parameter collections and in the command
        /// payloads. An underlying Kind value of 0 gives id 1, and a value of 1 gives id 0.
        /// </summary>
        internal int _GetId()
        {
            return 1 - (int) Kind;
        }


        #region Component Container

        /// <summary>
        /// Computed from the editable states, the same four inputs that GetCacheKey uses. Any
        /// change to one of them must go together with InvalidateCoefficients, as the change
        /// handlers do.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Crossover.GetCoefficients(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);
        }

        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            // The command carries the whole channel locking set. The lambda fetches the current
            // parameters, overwrites only this filter's entry and sends them all. When no
            // KDSPAmplifier ancestor exists, the change is not sent.
            return new RemoteableComponent.WithCommand<LockingType>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(CrossoverLockingStateDescriptor.Instance), value =>
            {
                var amplifier = this.ParentOrDefault<KDSPAmplifier>();
                if (amplifier != null)
                {
                    var channel = ((KDSPOutputEqualizer) Layer.Equalizer).Channel;
                    var lockingParameters = channel._GetChannelLockingParameters();
                    lockingParameters.CrossoverFilters[_GetId()] = value;
                    amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(channel._GetDSPIdentifier(), lockingParameters),
                                                                m_InvokeDelay,
                                                                resetDeadline: RESET_DEADLINE);
                }
            });
        }

        /// <summary>
        /// Yields the base components first, then alignment, enable, frequency and slope.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
            {
                yield return component;
            }

            yield return Alignment;
            yield return Enable;
            yield return Frequency;
            yield return Slope;
        }

        protected override string GetContainerDescription()
        {
            return "The " + Kind.GetDescription().ToLower() + " crossover filter";
        }

        protected override string GetContainerName()
        {
            return Kind.GetDescription() + " crossover filter";
        }

        /// <summary>
        /// The base initialization runs before the check, so the failure surfaces only after the
        /// base work is done.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Validate context
            if (Layer.Equalizer == null)
            {
                throw new InvalidOperationException("A crossover filter can only be defined inside a KDSPOutputEqualizer");
            }
        }

        /// <summary>
        /// Each lambda sends one command built from the channel's DSP identifier, _GetId cast to
        /// byte and the new value. IsNotInitializing is passed with each one, so pushes stay gated
        /// during amplifier initialization.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // Obtain equalizer
            var equalizer = (KDSPOutputEqualizer) Layer.Equalizer;

            // Initialize components
            Alignment = new RemoteableComponent.WithCommand<CrossoverFilterAlignment>(this, equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance), value =>
            {
                ((KDSPAmplifier) equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetAlignment(equalizer.Channel._GetDSPIdentifier(), (byte) _GetId(), value));
            }, IsNotInitializing, "Crossover filter alignment");
            Enable = new RemoteableComponent.WithCommand<bool>(this, equalizer.GetStateDetails<BooleanStateDetails>(CrossoverEnableStateDescriptor.Instance), value =>
            {
                ((KDSPAmplifier) equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetEnable(equalizer.Channel._GetDSPIdentifier(), (byte) _GetId(), value));
            }, IsNotInitializing, "Crossover filter enable");
            Frequency = new RemoteableComponent.WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance), value =>
            {
                ((KDSPAmplifier) equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetFrequency(equalizer.Channel._GetDSPIdentifier(), (byte) _GetId(), value));
            }, IsNotInitializing, "Crossover filter frequency");
            Slope = new RemoteableComponent.WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance), value =>
            {
                ((KDSPAmplifier) equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetSlope(equalizer.Channel._GetDSPIdentifier(), (byte) _GetId(), value));
            }, IsNotInitializing, "Crossover filter slope");

            // Setup response generator
            var generator = (EditableFilterFrequencyResponseGenerator) FrequencyResponseGenerator;
            // Seeds the generator from the initial enable state. After that, the Enable handler
            // below keeps it in step, and a disabled filter produces flat samples.
            generator.UseFlatSamples = !Enable.EditableState;

            // Invalidate the state on alignment changes
            Alignment.ExecuteOnEditableStateChanged((s, e) =>
            {
                // The cast exposes the old value, which OnAlignmentEditableStateChanged needs to
                // decide whether a boundary was crossed.
                var state = (DalroVio.ComponentModel.PropertyChangedEventArgs<CrossoverFilterAlignment>) e;
                OnAlignmentEditableStateChanged(state.OldValue, state.NewValue);
            });

            // Update response based on activation
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                var state = ((DalroVio.ComponentModel.PropertyChangedEventArgs<bool>) e);
                generator.UseFlatSamples = !state.NewValue;
            });

            // Invalidate coefficients and response on frequency changes
            Frequency.ExecuteOnEditableStateChanged((s, e) =>
            {
                InvalidateCoefficients();
            });

            // Invalidate coefficients and response on slope changes
            Slope.ExecuteOnEditableStateChanged((s, e) =>
            {
                InvalidateCoefficients();
            });

            // Request synchronization on editable changes
            Alignment.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Alignment is written before slope and frequency, so their state details already match
        /// the imported alignment when their values arrive. Locking comes from the collection's
        /// separate locking set, at the same index.
        /// </summary>
        protected override void OnImportParameters(ChannelParametersCollection collection)
        {
            var filterCollection = collection.CrossoverFilters[_GetId()];
            Enable.EditableState = filterCollection.IsEnabled;
            Alignment.EditableState = filterCollection.Alignment;
            Slope.EditableState = filterCollection.Slope;
            Frequency.EditableState = filterCollection.Frequency;
            Locking.EditableState = collection.Locking.CrossoverFilters[_GetId()];
        }

        /// <summary>
        /// Marks every remote state as unknown, including locking, after the link to the device
        /// drops.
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

        /// <summary>
        /// Slope and frequency are truncated to Int16 toward zero, so a frequency of 1234.7 is
        /// stored as 1234. Locking is written through the shared locking path rather than
        /// separately.
        /// </summary>
        protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
            var filterCollection = collection.CrossoverFilters[_GetId()];
            filterCollection.IsEnabled = Enable.EditableState;
            filterCollection.Alignment = Alignment.EditableState;
            filterCollection.Slope = (Int16) Slope.EditableState;
            filterCollection.Frequency = (Int16) Frequency.EditableState;

            _PopulateLockingParameters(collection.Locking);
        }

        /// <summary>
        /// Copies each editable value into its remote state without sending commands, so both sides
        /// read as matching.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState(Enable.EditableState);
            Alignment.UpdateRemoteState(Alignment.EditableState);
            Slope.UpdateRemoteState(Slope.EditableState);
            Frequency.UpdateRemoteState(Frequency.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        /// <summary>
        /// An alignment value outside the enum's defined values is treated as unknown. The editable
        /// alignment is then kept for the remote state and a synchronize is requested to push it,
        /// and enable is forced to false. Frequency and slope are still taken from the device.
        /// Returning true reports the operation as handled.
        /// </summary>
        protected override bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var lclRef = operation.Parameters.CrossoverFilters[_GetId()];
            var isAlignmentUndefined = !lclRef.Alignment.IsDefined();
            CrossoverFilterAlignment alignment;
            if (isAlignmentUndefined)
            {
                alignment = Alignment.EditableState;
                Alignment.RequestSynchronize(alignment);
            }
            else
            {
                alignment = lclRef.Alignment;
            }
            var f = lclRef.Frequency;
            var sl = lclRef.Slope;
            var enable = !isAlignmentUndefined && lclRef.IsEnabled;
            SetRemoteFilterState(alignment,
                                 f,
                                 sl,
                                 enable);

            Locking.UpdateRemoteState(operation.Parameters.Locking.CrossoverFilters[_GetId()]);

            return true;
        }

        #endregion


        #region ICacheable Members

        /// <summary>
        /// Built from the same inputs as ComputeCoefficients, so filters with equal alignment,
        /// kind, frequency and slope share one key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);
        }

        #endregion


        #region IStatusAware Members

        /// <summary>
        /// Writes a marker byte of 1, then alignment as Int16, frequency and slope as doubles and
        /// enable as a bool. SetStatus relies on this order.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            using (var writer = new SerializationWriter())
            {
                writer.Write((byte) 1);
                writer.Write((Int16) Alignment.EditableState);
                writer.Write(Frequency.EditableState);
                writer.Write(Slope.EditableState);
                writer.Write(Enable.EditableState);
                status.Registry.Add("buf", writer.ToArray());
            }
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            object bufAsObj;
            if (status != null && status.Registry.TryGetValue("buf", out bufAsObj))
            {
                var buf = bufAsObj as byte[];
                if (buf != null)
                {
                    using (var reader = new SerializationReader(buf))
                    {
                        CrossoverFilterAlignment a;
                        double f;
                        double sl;
                        bool e;

                        // The first byte has already been consumed as the marker. Any value other
                        // than 1 reads the fields in the order enable, frequency, alignment,
                        // slope.
                        if (reader.ReadByte() == 1)
                        {
                            a = (CrossoverFilterAlignment) reader.ReadInt16();
                            f = reader.ReadDouble();
                            sl = reader.ReadDouble();
                            e = reader.ReadBoolean();
                        }
                        else
                        {
                            e = reader.ReadBoolean();
                            f = reader.ReadDouble();
                            a = (CrossoverFilterAlignment) reader.ReadInt16();
                            sl = reader.ReadDouble();
                        }

                        // Writes editable states, so change handlers fire and commands may be sent
                        // when the amplifier is not initializing.
                        SetFilterState(a, f, sl, e);
                    }
                }
            }
        }

        #endregion


        #region IResettable Members

        /// <summary>
        /// Restores each component to its state details' default, skipping any component not yet
        /// created. Locking is left unchanged.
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


        #region IDisableable Members

        /// <summary>
        /// Clears only the enable state. Alignment, frequency and slope keep their values, so
        /// enabling the filter again restores the same response.
        /// </summary>
        public override void Disable()
        {
            if (Enable != null)
            {
                Enable.EditableState = false;
            }
        }

        #endregion
    }
}
