/*
 * Models one numbered parametric equalizer filter on a KDSP amplifier output channel. Its type,
 * frequency, gain, Q, slope and enable are command-backed values, and each one sends its own
 * command, keyed by the channel DSP identifier and Id, when edited. Values come in from presets
 * (OnImportParameters), from device status replies (OnUpdateChannelStatusOperationHandler, remote
 * side only) and from saved status (SetStatus). They go out to preset collections and status
 * registries. Coefficients and the cache key are built from the same five editable values. The
 * values stay null until InitializeComponents assigns them, which is why IsEnabled and Reset check
 * for null.
 */
namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter;
    using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
    using static DalroVio.Audio.Common.Constants;
    using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
    using DalroVio.Audio.Common.Equalizers.Interfaces;
    using DalroVio.Audio.Common.Equalizers.PointGenerators;
    using DalroVio.Audio.Common.Filters.Enums;
    using DalroVio.Audio.Common.KDSP;
    using DalroVio.Audio.Common.Operations.KDSP;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.ComponentModel;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using static DalroVio.Entities.Components.Base.RemoteableComponent;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Extensions;
    using DalroVio.Extensions;
    using DalroVio.FastSerialization;
    using IComponent = DalroVio.Entities.Components.IComponent;
    using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;

    #endregion

    /// <summary>
    /// One filter slot of an output equalizer layer, identified by Id within its channel.
    /// </summary>
    public sealed class ParametricFilter : KDSPOutputEqualizerFilter, IParametricFilter
    {
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Delay passed only with the channel locking command in CreateLockingComponent; the
        /// per-parameter commands use the overload without a delay.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Indexes this filter's entry in every ParametricFilters collection and is sent as the
        /// filter number in each command; the commands cast it to byte, so only 0 to 255 reach the
        /// device unchanged.
        /// </summary>
        public int Id { get; set; }

        IEditableComponent<bool> IEqualizerFilter.Enable => Enable;

        IEditableComponent<double> IEqualizerFilter.Frequency => Frequency;

        IEditableComponent<double> IEqualizerFilter.Slope => Slope;

        /// <summary>
        /// Always reports available; the setter discards whatever is assigned.
        /// </summary>
        bool IEqualizerFilter.IsAvailable
        {
            get { return true; }
            set { }
        }

        IEditableComponent<double> IParametricFilter.Gain => Gain;

        IEditableComponent<double> IParametricFilter.Q => Q;

        IEditableComponent<ParametricFilterType> IParametricFilter.Type => Type;

        public WithCommand<bool> Enable { get; private set; }

        public WithCommand<double> Frequency { get; private set; }

        public WithCommand<double> Gain { get; private set; }

        public WithCommand<double> Q { get; private set; }

        public WithCommand<double> Slope { get; private set; }

        public WithCommand<ParametricFilterType> Type { get; private set; }

        internal ParametricFilter(int id)
        {
            Id = id;
        }

        #region Private Methods

        /// <summary>
        /// Gives the iterator GetComponents a plain method through which it reaches the base
        /// implementation.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Gate passed to every value for editing and synchronizing; it walks Layer, Equalizer,
        /// Channel, Module and Amplifier, so the filter must be attached to that whole chain before
        /// it is called.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !Layer.Equalizer.Channel.Module.Amplifier.IsInitializing;
        }

        /// <summary>
        /// Refreshes the editable state of the four numeric values only; Type and Enable are not
        /// re-evaluated here.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            Frequency.ReEvaluateEditableState();
            Gain.ReEvaluateEditableState();
            Q.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }

        /// <summary>
        /// Writes all six editable values with type first, and each assignment may fire the
        /// handlers attached in InitializeComponents; used by SetStatus.
        /// </summary>
        private void SetFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            Type.EditableState = type;
            Frequency.EditableState = frequency;
            Gain.EditableState = gain;
            Q.EditableState = q;
            Slope.EditableState = slope;
            Enable.EditableState = enable;
            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Updates only the remote side, so a device report does not overwrite what the user is
        /// editing.
        /// </summary>
        private void SetRemoteFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            Type.UpdateRemoteState(type);
            Frequency.UpdateRemoteState(frequency);
            Gain.UpdateRemoteState(gain);
            Q.UpdateRemoteState(q);
            Slope.UpdateRemoteState(slope);
            Enable.UpdateRemoteState(enable);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Uses editable, not remote, values with the fixed Definition_2 set; the argument list
        /// matches GetCacheKey and the two must stay in step.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Parametric.GetCoefficients(FiltersDefinition.Definition_2, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
        }

        /// <summary>
        /// Locking is sent for the whole channel: the callback takes the channel's current locking
        /// parameters, replaces only this filter's entry at Id, and sends the full set. If no
        /// KDSPAmplifier ancestor exists, the change is dropped without a command.
        /// </summary>
        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            return new WithCommand<LockingType>(
                this,
                Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(ParametricLockingStateDescriptor.Instance),
                value =>
                {
                    var amplifier = this.ParentOrDefault<KDSPAmplifier>();
                    if (amplifier != null)
                    {
                        var channel = Layer.Equalizer.Channel;
                        var parameters = channel._GetChannelLockingParameters();
                        parameters.ParametricFilters[this.Id] = value;
                        amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(channel._GetDSPIdentifier(), parameters), m_InvokeDelay, false);
                    }
                }
            );
        }

        /// <summary>
        /// Yields the base components first, then the six filter values in a fixed order.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
                yield return component;
            yield return Enable;
            yield return Frequency;
            yield return Gain;
            yield return Q;
            yield return Slope;
            yield return Type;
        }

        protected override string GetContainerDescription()
        {
            // Text depends on the current editable type, so it changes when Type changes.
            return string.Format("The {0} parametric filter", Type.EditableState.GetDescription().ToLower());
        }

        protected override string GetContainerName()
        {
            return string.Format("Parametric filter {0}", Id);
        }

        #endregion

        #region Protected Overriden Methods

        /// <summary>
        /// Before InitializeComponents creates Enable, the getter reports true and the setter does
        /// nothing.
        /// </summary>
        public override bool IsEnabled
        {
            get { return Enable?.EditableState ?? true; }
            set
            {
                if (Enable != null)
                {
                    Enable.EditableState = value;
                }
            }
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var equalizer = Layer.Equalizer;

            // Each value follows the same pattern: the owner, state details looked up on the
            // equalizer by descriptor, a callback that sends one command to the amplifier, the
            // IsNotInitializing gate, and a display name.
            Enable = new WithCommand<bool>
            (
                this,
                equalizer.GetStateDetails<BooleanStateDetails>(ParametricEnableStateDescriptor.Instance),
                value => { ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetEnable(equalizer.Channel._GetDSPIdentifier(), (byte)Id, value)); },
                IsNotInitializing,
                "Parametric filter enabling"
            );

            // Frequency is cast to short for the command, so its fraction is dropped: 1000.7 is
            // sent as 1000.
            Frequency = new WithCommand<double>
            (
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricFrequencyStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetFrequency(equalizer.Channel._GetDSPIdentifier(), (byte)Id, (short)value)),
                IsNotInitializing,
                "Parametric filter frequency"
            );

            Gain = new WithCommand<double>
            (
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricGainStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetGain(equalizer.Channel._GetDSPIdentifier(), (byte)Id, value)),
                IsNotInitializing,
                "Parametric filter gain"
            );

            Q = new WithCommand<double>
            (
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetQ(equalizer.Channel._GetDSPIdentifier(), (byte)Id, value)),
                IsNotInitializing,
                "Parametric filter Q"
            );

            Slope = new WithCommand<double>
            (
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricSlopeStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetSlope(equalizer.Channel._GetDSPIdentifier(), (byte)Id, value)),
                IsNotInitializing,
                "Parametric filter slope"
            );

            Type = new WithCommand<ParametricFilterType>
            (
                this,
                equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(ParametricTypeStateDescriptor.Instance),
                value => ((KDSPAmplifier)equalizer.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetType(equalizer.Channel._GetDSPIdentifier(), (byte)Id, value)),
                IsNotInitializing,
                "Parametric filter type"
            );

            // A disabled filter draws as flat samples; the initial value is set here because the
            // handler below fires only on later changes.
            var generator = (EditableFilterFrequencyResponseGenerator)base.FrequencyResponseGenerator;
            generator.UseFlatSamples = !Enable.EditableState;

            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                // The cast assumes Enable raises its change with PropertyChangedEventArgs<bool>.
                var args = (PropertyChangedEventArgs<bool>)e;
                generator.UseFlatSamples = !args.NewValue;
                // IsEnabled reads Enable, so its listeners are told here as well.
                OnPropertyChanged(nameof(IsEnabled));
            });

            // The five shape values route their changes to InvalidateOnParameterChanged; Enable is
            // not hooked here and instead switches flat samples above.
            Frequency.PropertyChanged += InvalidateOnParameterChanged;
            Gain.PropertyChanged += InvalidateOnParameterChanged;
            Q.PropertyChanged += InvalidateOnParameterChanged;
            Slope.PropertyChanged += InvalidateOnParameterChanged;
            Type.PropertyChanged += InvalidateOnParameterChanged;

            // All seven values, Locking included, request synchronization on change, each under
            // the same not-initializing gate.
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Q.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Type.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Reads the preset entry at Id and the matching locking entry; each assignment can fire
        /// the change handlers set up in InitializeComponents.
        /// </summary>
        protected override void OnImportParameters(ChannelParametersCollection collection)
        {
            var parameters = collection.ParametricFilters[Id];

            Enable.EditableState = parameters.IsEnabled;
            Frequency.EditableState = parameters.Frequency;
            Gain.EditableState = parameters.Gain;
            Q.EditableState = parameters.Q;
            Slope.EditableState = parameters.Slope;
            Type.EditableState = parameters.Type;
            Locking.EditableState = collection.Locking.ParametricFilters[Id];
        }

        /// <summary>
        /// When the link drops, every remote value, Locking included, is marked invalid so that no
        /// stale device state is trusted.
        /// </summary>
        protected override void OnLinkDown()
        {
            Enable.InvalidateRemoteState();
            Frequency.InvalidateRemoteState();
            Gain.InvalidateRemoteState();
            Q.InvalidateRemoteState();
            Slope.InvalidateRemoteState();
            Type.InvalidateRemoteState();
            Locking.InvalidateRemoteState();
        }

        /// <summary>
        /// Stores only this filter's lock at Id, leaving the other entries in the collection as
        /// they are.
        /// </summary>
        protected override void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            collection.ParametricFilters[Id] = Locking.EditableState;
        }

        /// <summary>
        /// Copies the editable values into the preset entry at Id, then fills the locking part of
        /// the same collection.
        /// </summary>
        protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
            var parameters = collection.ParametricFilters[Id];

            parameters.IsEnabled = Enable.EditableState;
            parameters.Type = Type.EditableState;
            parameters.Frequency = Frequency.EditableState;
            parameters.Q = Q.EditableState;
            parameters.Gain = Gain.EditableState;
            parameters.Slope = Slope.EditableState;

            _PopulateLockingParameters(collection.Locking);
        }

        /// <summary>
        /// Copies each editable value into its remote side, so that afterwards both sides agree.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState(Enable.EditableState);
            Frequency.UpdateRemoteState(Frequency.EditableState);
            Gain.UpdateRemoteState(Gain.EditableState);
            Q.UpdateRemoteState(Q.EditableState);
            Slope.UpdateRemoteState(Slope.EditableState);
            Type.UpdateRemoteState(Type.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        /// <summary>
        /// Applies a device status reply to the remote side only and always reports it handled.
        /// </summary>
        protected override bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var parameters = operation.Parameters.ParametricFilters[Id];

            // type
            bool isTypeUndefined = !parameters.Type.IsDefined();
            // When the reported type is not a defined enum value, the local type is kept and
            // pushed back through RequestSynchronize.
            var type = isTypeUndefined ? Type.EditableState : parameters.Type;
            if (isTypeUndefined)
            {
                Type.RequestSynchronize(type);
            }

            // other stuff
            var frequency = parameters.Frequency;
            var gain = parameters.Gain;
            var q = parameters.Q;
            var slope = parameters.Slope;
            // An undefined type also forces the remote enable to false: a reply with an undefined
            // type and IsEnabled true stores the current editable type with enable false.
            bool enable = !isTypeUndefined && parameters.IsEnabled;

            SetRemoteFilterState(type, frequency, gain, q, slope, enable);

            // locking
            Locking.UpdateRemoteState(operation.Parameters.Locking.ParametricFilters[Id]);

            return true;
        }

        /// <summary>
        /// Enable is not part of the key, so turning the filter on or off keeps its cached
        /// coefficients; the disabled look comes from flat samples instead.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(FiltersDefinition.Definition_2, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);

            // Type is boxed as a short, and the registry branch of SetStatus unboxes it the same
            // way.
            status.Registry["Type"] = (short)Type.EditableState;
            status.Registry["Frequency"] = Frequency.EditableState;
            status.Registry["Gain"] = Gain.EditableState;
            status.Registry["Q"] = Q.EditableState;
            status.Registry["Slope"] = Slope.EditableState;
            status.Registry["Enable"] = Enable.EditableState;

            return status;
        }

        /// <summary>
        /// Restores the filter either from a "buf" byte array or from the separate registry keys
        /// that GetStatus writes.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            // A null status is still passed to the base first and only then ignored.
            if (status == null) return;

            if (status.Registry.TryGetValue("buf", out object o))
            {
                // If "buf" is present but not a byte array, nothing is restored and the registry
                // keys are not read.
                if (o is byte[] buf)
                {
                    using (var reader = new SerializationReader(buf))
                    {
                        bool enable;
                        double frequency;
                        double gain;
                        double q;
                        double slope;
                        ParametricFilterType type;

                        // The first byte selects the field layout and has already been consumed
                        // when the branch runs.
                        switch (reader.ReadByte())
                        {
                            // Layout 1 is enable first and type last, with type stored as Int16.
                            case 1:
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                type = (ParametricFilterType)reader.ReadInt16();

                                break;

                            // Layout 2 is type first as Int16 and enable last.
                            case 2:
                                type = (ParametricFilterType)reader.ReadInt16();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                enable = reader.ReadBoolean();

                                break;

                            default:

                                // Any other leading byte uses the enable-first order with the type
                                // stored as its name; Enum.Parse throws on a name the enum does
                                // not have.
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), reader.ReadString());

                                break;
                        }

                        // Only this buffer path passes Q through Round(1); the registry path below
                        // keeps Q as stored.
                        SetFilterState(type, frequency, gain, q.Round(1), slope, enable);
                    }
                }
            }
            else
            {
                // The unboxing casts need the exact boxed types that GetStatus writes, so a double
                // cannot come out of a stored float, and a missing key fails.
                var enable = (bool)status.Registry["Enable"];
                var frequency = (double)status.Registry["Frequency"];
                var gain = (double)status.Registry["Gain"];
                var q = (double)status.Registry["Q"];
                var slope = (double)status.Registry["Slope"];
                var type = (ParametricFilterType)(short)status.Registry["Type"];

                SetFilterState(type, frequency, gain, q, slope, enable);
            }
        }

        /// <summary>
        /// Returns each value to its state-details default and skips any value or details not yet
        /// created; Locking and Id are left unchanged.
        /// </summary>
        public override void Reset()
        {
            if (Frequency != null && Frequency.StateDetails != null)
            {
                Frequency.EditableState = Frequency.StateDetails.Default;
            }

            if (Q != null && Q.StateDetails != null)
            {
                Q.EditableState = Q.StateDetails.Default;
            }

            if (Slope != null && Slope.StateDetails != null)
            {
                Slope.EditableState = Slope.StateDetails.Default;
            }

            if (Gain != null && Gain.StateDetails != null)
            {
                Gain.EditableState = Gain.StateDetails.Default;
            }

            if (Enable != null && Enable.StateDetails != null)
            {
                Enable.EditableState = Enable.StateDetails.Default;
            }

            if (Type != null && Type.StateDetails != null)
            {
                Type.EditableState = Type.StateDetails.Default;
            }
        }

        #endregion
    }
}
