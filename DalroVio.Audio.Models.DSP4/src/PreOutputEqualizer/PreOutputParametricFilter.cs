/*
 * Models one parametric filter of a DSP4 amplifier's pre-output equalizer as six remoteable
 * components (enable, frequency, gain, Q, slope, type) plus the locking component supplied by the
 * base class. While the parent amplifier is not initializing, a local edit to any parameter sends
 * a SetPreOutputParametricFilter command to the parent. That command carries the new value
 * together with the current editable values of the other five. Channel status reports from the
 * device arrive through OnUpdateChannelStatusOperationHandler and land in remote state. Preset
 * import and export, and status save and restore, move editable state to and from parameter
 * collections and status registries. The editable values also feed coefficient computation, the
 * cache key and the flat-or-shaped frequency response.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.PreOutput.ParametricFilter;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using Boolean = System.Boolean;

namespace DalroVio.Audio.Models.DSP4.PreOutputEqualizer
{
    public sealed class PreOutputParametricFilter : DSP4PreOutputEqualizerFilter, IParametricFilter
    {
        #region Fields

        /// <summary>
        /// Passed as the delay argument on every command this filter invokes on the parent, for
        /// both parameter commands and locking commands.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// Passed as the last InvokeCommand argument; being a constant, every invocation from this
        /// class passes false.
        /// </summary>
        private const Boolean           RESET_DEADLINE = false;

        #endregion


        #region Constructors

        /// <summary>
        /// Id is both the index into the ParametricFilters arrays of the parameter and locking
        /// collections and the filter number sent in commands.
        /// </summary>
        internal PreOutputParametricFilter(Int32 id)
        {
            Id = id;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Lets the iterator in GetComponents yield the base class components ahead of this
        /// filter's own.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Looked up anew on each call rather than cached; every command, the locking update and
        /// the IsNotInitializing guard go through it.
        /// </summary>
        private DSP4 GetParentAmplifier()
        {
            return this.Parent<DSP4>();
        }

        /// <summary>
        /// Given to each component both at construction and as the synchronize-request condition;
        /// it is true only while the parent DSP4 reports it is not initializing.
        /// </summary>
        private Boolean IsNotInitializing()
        {
            return !GetParentAmplifier().IsInitializing;
        }

        /// <summary>
        /// Only the four numeric components are re-evaluated, and only after all six values have
        /// been assigned, so each one checks its editable state against the final type and values.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            Frequency.ReEvaluateEditableState();
            Gain.ReEvaluateEditableState();
            Q.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }

        /// <summary>
        /// Used by SetStatus. Type is assigned before the numeric values and Enable last, then the
        /// numeric components are re-evaluated.
        /// </summary>
        private void SetFilterState(ParametricFilterType type, Double frequency, Double gain, Double q, Double slope, Boolean enable)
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
        /// Same order as SetFilterState but writes device-reported values into remote state; used
        /// by the channel status handler.
        /// </summary>
        private void SetRemoteFilterState(ParametricFilterType type, Double frequency, Double gain, Double q, Double slope, Boolean enable)
        {
            Type.UpdateRemoteState(type);
            Frequency.UpdateRemoteState(frequency);
            Gain.UpdateRemoteState(gain);
            Q.UpdateRemoteState(q);
            Slope.UpdateRemoteState(slope);
            Enable.UpdateRemoteState(enable);

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Reads editable state, not remote state. Enable is not an input: a disabled filter is
        /// shown through UseFlatSamples on the response generator instead.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Parametric.GetCoefficients(FiltersDefinition.Parametric, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
        }

        /// <summary>
        /// A locking change rebuilds the whole output EQ locking set. It reads the parent's current
        /// parameters, overwrites only this filter's slot at Id, and sends the entire collection as
        /// SetOutputEqLocking for the current preset.
        /// </summary>
        protected override RemoteableComponent<LockingType> CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand<LockingType>(this, Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(ParametricLockingStateDescriptor.Instance), value =>
            {
                var outputEqParametersCollection = GetParentAmplifier().GetOutputEqParameters();
                outputEqParametersCollection.PreOutputParametricFilters[Id] = value;
                GetParentAmplifier().InvokeCommand(new SetOutputEqLocking(outputEqParametersCollection, PresetNumberEnum.Current), m_InvokeDelay, RESET_DEADLINE);
            });
        }

        /// <summary>
        /// Base components come first, then this filter's six in a fixed order.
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

        /// <summary>
        /// A type whose description is "Low Shelf" gives "The low shelf parametric filter".
        /// </summary>
        protected override String GetContainerDescription()
        {
            return "The " + Type.EditableState.GetDescription().ToLower() + " parametric filter";
        }

        /// <summary>
        /// Id 3 gives "Parametric filter 3".
        /// </summary>
        protected override String GetContainerName()
        {
            return "Parametric filter " + Id.ToString();
        }

        /// <summary>
        /// Locking is not assigned here but is used at the end of this method, so the base
        /// initialization must run first.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var equalizer = Layer.Equalizer;

            // Each parameter's command lambda sends all six values. The changed value goes in its
            // own slot and the rest come from current editable state, so the device always
            // receives a complete filter definition. Id is narrowed to a Byte for the command.
            Enable = new RemoteableComponent.WithCommand<Boolean>(this, equalizer.GetStateDetails<BooleanStateDetails>(ParametricEnableStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState, Type.EditableState, value), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "enable");
            Frequency = new RemoteableComponent.WithCommand<Double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricFrequencyStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, value, Gain.EditableState, Q.EditableState, Slope.EditableState, Type.EditableState, Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "frequency");
            Gain = new RemoteableComponent.WithCommand<Double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricGainStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, Frequency.EditableState, value, Q.EditableState, Slope.EditableState, Type.EditableState, Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "gain");
            Q = new RemoteableComponent.WithCommand<Double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, Frequency.EditableState, Gain.EditableState, value, Slope.EditableState, Type.EditableState, Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "q");
            Slope = new RemoteableComponent.WithCommand<Double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricSlopeStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, Frequency.EditableState, Gain.EditableState, Q.EditableState, value, Type.EditableState, Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "slope");
            // Changing the type sends the same full command; the numeric values are re-sent
            // unchanged alongside it.
            Type = new RemoteableComponent.WithCommand<ParametricFilterType>(this, equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(ParametricTypeStateDescriptor.Instance), (value) =>
            {
                GetParentAmplifier().InvokeCommand(new SetPreOutputParametricFilter((Byte)Id, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState, value, Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "type");


            ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !Enable.EditableState;

            // The flag set just above reflects only the initial Enable value. This handler keeps
            // UseFlatSamples in step afterwards and raises IsEnabled, which proxies Enable.
            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                // Assumes Enable raises PropertyChangedEventArgs<Boolean>; any other argument type
                // makes this cast throw.
                var args = (ComponentModel.PropertyChangedEventArgs<Boolean>)e;

                ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !args.NewValue;
                OnPropertyChanged(nameof(IsEnabled));
            });

            // Enable is not subscribed here because it is not a coefficient input; its effect goes
            // through UseFlatSamples instead.
            Frequency.PropertyChanged += InvalidateOnParameterChanged;
            Gain.PropertyChanged += InvalidateOnParameterChanged;
            Q.PropertyChanged += InvalidateOnParameterChanged;
            Slope.PropertyChanged += InvalidateOnParameterChanged;
            Type.PropertyChanged += InvalidateOnParameterChanged;


            // All seven components, Locking included, request synchronization on editable changes
            // only while the parent is not initializing.
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Q.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Type.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Filter values come from the channel's ParametricFilters[Id] and locking from
        /// collection.Locking. Unlike SetFilterState, nothing is re-evaluated afterwards.
        /// </summary>
        protected override void OnImportParameters(ChannelParametersCollection collection)
        {
            var filter = collection.ParametricFilters[Id];

            Enable.EditableState = filter.IsEnabled;
            Frequency.EditableState = filter.Frequency;
            Gain.EditableState = filter.Gain;
            Q.EditableState = filter.Q;
            Slope.EditableState = filter.Slope;
            Type.EditableState = filter.Type;
            Locking.EditableState = collection.Locking.ParametricFilters[Id];
        }

        /// <summary>
        /// When the link drops, all seven remote states are marked invalid together.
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
        /// Writes only this filter's slot and leaves the other filters' locking entries as they
        /// are.
        /// </summary>
        protected override void OnPopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            collection.ParametricFilters[Id] = Locking.EditableState;
        }

        /// <summary>
        /// Mirrors OnImportParameters: the filter values are written into the existing entry at Id,
        /// then locking goes into collection.Locking.
        /// </summary>
        protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
        {
            var filter = collection.ParametricFilters[Id];
            filter.IsEnabled = Enable.EditableState;
            filter.Type = Type.EditableState;
            filter.Frequency = Frequency.EditableState;
            filter.Q = Q.EditableState;
            filter.Gain = Gain.EditableState;
            filter.Slope = Slope.EditableState;

            _PopulateLockingParameters(collection.Locking);
        }

        /// <summary>
        /// Copies every editable value, Locking included, into remote state so the two match.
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
        /// An undefined type from the device is not accepted. The local type is kept and re-sent to
        /// the device, and the filter is reported as disabled. For example, an undefined type with
        /// IsEnabled true yields the local type with enable false. The method always returns true.
        /// </summary>
        protected override Boolean OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var filter = operation.Parameters.ParametricFilters[Id];

            var isTypeDefinated = filter.Type.IsDefined();
            ParametricFilterType type;
            if (!isTypeDefinated)
            {
                type = Type.EditableState;
                Type.RequestSynchronize(type);
            }
            else
                type = filter.Type;

            var frequency = filter.Frequency;
            var gain = filter.Gain;
            var qFact = filter.Q;
            var slope = filter.Slope;
            // Enable is reported only when the type is defined, whatever the device's IsEnabled
            // says.
            var enable = isTypeDefinated && filter.IsEnabled;

            SetRemoteFilterState(type, frequency, gain, qFact, slope, enable);
            // Locking comes from the locking part of the same status parameters, again at Id.
            Locking.UpdateRemoteState(operation.Parameters.Locking.ParametricFilters[Id]);

            return true;
        }

        /// <summary>
        /// Built from the same five values that ComputeCoefficients uses. Enable is excluded, so an
        /// enabled filter and a disabled filter with equal parameters share one key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey
            (
                FiltersDefinition.Parametric,
                Type.EditableState,
                Frequency.EditableState,
                Gain.EditableState,
                Q.EditableState,
                Slope.EditableState
            );
        }

        /// <summary>
        /// Type is stored as an Int16; the registry branch of SetStatus unboxes it the same way.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);

            status.Registry["Type"] = (Int16)Type.EditableState;
            status.Registry["Frequency"] = Frequency.EditableState;
            status.Registry["Gain"] = Gain.EditableState;
            status.Registry["Q"] = Q.EditableState;
            status.Registry["Slope"] = Slope.EditableState;
            status.Registry["Enable"] = Enable.EditableState;

            return status;
        }

        /// <summary>
        /// Accepts two formats: a "prebuf" byte buffer, or the individual registry keys written by
        /// GetStatus. If "prebuf" exists but is not a Byte[], no state is applied.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            if (status is null)
                return;

            if (status.Registry.TryGetValue("prebuf", out var prebuf))
            {
                if (prebuf is Byte[] buf)
                {
                    using (var reader = new SerializationReader(buf))
                    {
                        // Get the major version
                        var majorVersion = reader.ReadByte();

                        Boolean enable;
                        Double frequency, gain, qFact, slope;
                        ParametricFilterType type;

                        // Version 1 reads enable, four doubles and then type as Int16. Version 2
                        // reads type first and enable last. Any other version uses the version 1
                        // order but reads type as a string parsed by enum name, which throws for
                        // an unknown name.
                        switch (majorVersion)
                        {
                            case 1:
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                qFact = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                type = (ParametricFilterType)reader.ReadInt16();
                                break;

                            case 2:
                                type = (ParametricFilterType)reader.ReadInt16();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                qFact = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                enable = reader.ReadBoolean();
                                break;

                            default:
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                            qFact = reader.ReadDouble();
                                    slope = reader.ReadDouble();
                                    type = Enum.Parse<ParametricFilterType>(reader.ReadString());
                            break;
                    }

                        // The values are applied only after all of them have been read, so a
                        // partial read never reaches the components.
                        SetFilterState(type, frequency, gain, qFact, slope, enable);
                    }
                }
            }
            else
            {
                // These direct casts need every key to be present with exactly the boxed type that
                // GetStatus stored.
                var enable = (Boolean)status.Registry["Enable"];
                var frequency = (Double)status.Registry["Frequency"];
                var gain = (Double)status.Registry["Gain"];
                var q = (Double)status.Registry["Q"];
                var slope = (Double)status.Registry["Slope"];
                // GetStatus boxes Type as an Int16, so it is unboxed as Int16 before it is
                // converted to the enum.
                var type = (ParametricFilterType)(Int16)status.Registry["Type"];

                SetFilterState(type, frequency, gain, q, slope, enable);
            }
        }

        /// <summary>
        /// Each component is checked, because Reset may run before InitializeComponents has created
        /// them. Locking is not reset.
        /// </summary>
        public override void Reset()
        {
            if (Frequency != null && Frequency.StateDetails != null)
                Frequency.EditableState = Frequency.StateDetails.Default;

            if (Q != null && Q.StateDetails != null)
                Q.EditableState = Q.StateDetails.Default;

            if (Slope != null && Slope.StateDetails != null)
                Slope.EditableState = Slope.StateDetails.Default;

            if (Gain != null && Gain.StateDetails != null)
                Gain.EditableState = Gain.StateDetails.Default;

            if (Enable != null && Enable.StateDetails != null)
                Enable.EditableState = Enable.StateDetails.Default;

            if (Type != null && Type.StateDetails != null)
                Type.EditableState = Type.StateDetails.Default;
        }

        #endregion


        #region IParametricFilter Implementation

        IEditableComponent<Double> IEqualizerFilter.Frequency
        {
            get { return Frequency; }
        }

        IEditableComponent<Double> IEqualizerFilter.Slope
        {
            get { return Slope; }
        }

        /// <summary>
        /// Always reports available; the setter ignores its value.
        /// </summary>
        Boolean IEqualizerFilter.IsAvailable
        {
            get { return true; }
            set { }
        }

        IEditableComponent<Boolean> IEqualizerFilter.Enable
        {
            get { return Enable; }
        }

        IEditableComponent<Double> IParametricFilter.Q
        {
            get { return Q; }
        }

        IEditableComponent<ParametricFilterType> IParametricFilter.Type
        {
            get { return Type; }
        }

        IEditableComponent<Double> IParametricFilter.Gain
        {
            get { return Gain; }
        }

        #endregion


        #region IParametricFilter Properties

        public RemoteableComponent.WithCommand<Boolean> Enable
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<Double> Frequency
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<Double> Gain
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<Double> Q
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<Double> Slope
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<ParametricFilterType> Type
        {
            get;
            private set;
        }

        #endregion

        #region IEqualizerFilter Properties

        /// <summary>
        /// Before Enable exists, the filter reports itself enabled and ignores writes.
        /// </summary>
        public override Boolean IsEnabled
        {
            get => Enable?.EditableState ?? true;
            set
            {
                if (Enable is not null)
                    Enable.EditableState = value;
            }
        }

        #endregion

        #region IFilter Properties

        /// <summary>
        /// The command lambdas and collection lookups read Id when they run, so changing it later
        /// redirects all of them to another filter slot.
        /// </summary>
        public Int32 Id { get; set; }

        #endregion
    }
}
