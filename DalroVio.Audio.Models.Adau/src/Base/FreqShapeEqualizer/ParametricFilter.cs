/*
 * Models one parametric filter of an equalizer layer as six editable components: enable, type,
 * frequency, gain, Q and slope. Each component is built in InitializeComponents with a setter that
 * sends a UI parameter command and a DSP parameter command to the channel's module. Each command
 * carries the full parameter set, with the changed value put in place of its current editable
 * state. The same editable states feed the coefficient calculation, the response cache key and the
 * saved status, which SetStatus reads back from either a versioned byte buffer or separate
 * registry entries. Until InitializeComponents runs, all six components are null.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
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
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer
{
    public sealed class ParametricFilter : AdauBasedFreqShapeEqualizerFilter, IPauseable, IParametricFilter
    {
        #region Fields
        /// <summary>
        /// Holds the Enable value captured by StoreEnableStatus; it is meaningful only while
        /// m_enableStored is true.
        /// </summary>
        private bool m_prevEnableStatus;
        /// <summary>
        /// Set by the first StoreEnableStatus call and cleared only by a successful
        /// RestoreEnableStatus, so repeated store calls keep the first captured value.
        /// </summary>
        private bool m_enableStored;
        #endregion

        #region Interface
        /// <summary>
        /// The explicit interface members return the same component instances as the typed public
        /// properties, so edits made through either path act on one shared state.
        /// </summary>
        IEditableComponent<double> IEqualizerFilter.Frequency => Frequency;

        IEditableComponent<double> IEqualizerFilter.Slope => Slope;

        /// <summary>
        /// Always reports true whatever the filter's state, and any value assigned through the
        /// interface is discarded.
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

        IEditableComponent<bool> IEqualizerFilter.Enable => Enable;

        IEditableComponent<double> IParametricFilter.Q => Q;

        IEditableComponent<ParametricFilterType> IParametricFilter.Type => Type;

        IEditableComponent<double> IParametricFilter.Gain => Gain;

        /// <summary>
        /// Sent as the filter number after a cast to byte, used in the UI area offset lookup and
        /// shown in the container name; values above 255 wrap when cast.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Like the five other component properties, assigned only inside InitializeComponents and
        /// null before that.
        /// </summary>
        public WithCommand<bool> Enable
        {
            get;
            private set;
        }

        public WithCommand<double> Frequency
        {
            get;
            private set;
        }

        public WithCommand<double> Gain
        {
            get;
            private set;
        }

        public WithCommand<double> Q
        {
            get;
            private set;
        }

        public WithCommand<double> Slope
        {
            get;
            private set;
        }

        public WithCommand<ParametricFilterType> Type
        {
            get;
            private set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores only the id; the components are created later by InitializeComponents, which is
        /// why IsEnabled and Reset check for null.
        /// </summary>
        internal ParametricFilter(int id)
        {
            Id = id;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the inherited component list, which GetComponents yields before this filter's
        /// six components.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }
        #endregion

        #region Override
        /// <summary>
        ///     Returns the component of the current object.
        /// </summary>
        /// <returns>
        ///     The complete list of the components belonging to the current 
        ///     object.
        /// </returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            // Return base components.
            foreach (var c in GetBaseComponents())
                yield return c;

            // Return specific components.
            yield return Enable;
            yield return Frequency;
            yield return Gain;
            yield return Q;
            yield return Slope;
            yield return Type;
        }

        /// <summary>
        ///     Check whether or not the filter is enabled.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // Before InitializeComponents has created Enable, the filter reports itself as
                // enabled.
                return Enable?.EditableState ?? true;
            }
            set
            {
                // Assignments made before the components exist are dropped rather than stored for
                // later.
                if (Enable != null)
                    Enable.EditableState = value;
            }
        }

        /// <summary>
        ///     Initializes the filter's components.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Every setter closure below captures this equalizer; the direct cast throws
            // InvalidCastException if Layer.Equalizer is not an AdauBasedFreqShapeEqualizer.
            var equalizer = (AdauBasedFreqShapeEqualizer)Layer.Equalizer;

            // The setter builds both commands from the new value plus the current editable state
            // of the other five components, read when the setter runs, so the closures can refer
            // to Type and others that are assigned further down. The channel identifier is the
            // zero-based channel index plus one (index 2 gives 3), while the UI offset lookup
            // takes the raw index. The constructor argument order is enable, type, frequency, Q,
            // slope, gain.
            Enable = new WithCommand<bool>(
                this,
                equalizer.GetStateDetails<BooleanStateDetails>(
                        ParametricEnableStateDescriptor.Instance
                    ),
                value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            value,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            value,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Same command pair as Enable, with the new value in the frequency slot and the other
            // five taken from their current editable states.
            Frequency = new WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(
                        ParametricFrequencyStateDescriptor.Instance
                    ),
                value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            Enable.EditableState,
                            Type.EditableState,
                            value,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            Enable.EditableState,
                            Type.EditableState,
                            value,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Same command pair, with the new value passed in the gain slot, which is last before
            // the offset or definition table.
            Gain = new WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(
                        ParametricGainStateDescriptor.Instance
                    ),
               value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            value,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            value,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Same command pair, with the new value in the Q slot, between frequency and slope.
            Q = new WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(
                        ParametricQStateDescriptor.Instance
                    ),
               value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            value,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            value,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Same command pair, with the new value in the slope slot, between Q and gain.
            Slope = new WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(
                        ParametricSlopeStateDescriptor.Instance
                    ),
               value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            value,
                            Gain.EditableState,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            Enable.EditableState,
                            Type.EditableState,
                            Frequency.EditableState,
                            Q.EditableState,
                            value,
                            Gain.EditableState,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Same command pair, with the new value in the type slot right after enable; its state
            // details are looked up with the FreqShape type descriptor rather than a Parametric
            // one.
            Type = new WithCommand<ParametricFilterType>(
                this,
                equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(
                        FreqShapeFilterTypeStateDescriptor.Instance
                    ),
               value =>
                    equalizer.Channel.Module.InvokeUiDspSetCommands(
                        new SetFdLimiterFilterUiParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel  
                            Enable.EditableState,
                            value,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.UiParameters
                                .GetUiAreaOffset(
                                    ProcessingBlocks.FdLimiter,
                                    equalizer.Channel.Index,
                                    Id
                                )
                        ),
                        new SetFdLimiterFilterDspParameters(
                            (uint)equalizer.Channel.Module.Index, // module
                            (byte)Id, // filter number
                            (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                            Enable.EditableState,
                            value,
                            Frequency.EditableState,
                            Q.EditableState,
                            Slope.EditableState,
                            Gain.EditableState,
                            equalizer.Channel.Module.DefinitionTableInfo
                        ),
                        false
                    ));

            // Gets a reference to the generator.
            var generator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;

            // Initially set the generator parameters.
            generator.UseFlatSamples = !Enable.EditableState;

            // Handle enable propert editable state changing.
            Enable.ExecuteOnEditableStateChanged(
                (s, e) =>
                {
                    // The handler is registered for Enable's editable state changes, so the event
                    // arguments carry a bool; the generator switches to flat samples whenever the
                    // filter becomes disabled, and the IsEnabled notification follows.
                    var se = (PropertyChangedEventArgs<bool>)e;

                    // Sets the generator new flat response flag.
                    generator.UseFlatSamples = !se.NewValue;

                    // Announce the fact that the “IsEnabled” property has 
                    // changed.
                    OnPropertyChanged("IsEnabled");
                }
            );

            // Handle all specific properties editable state changing.
            Frequency.PropertyChanged += InvalidateOnParameterChanged;
            // The five parameter components trigger the inherited InvalidateOnParameterChanged on
            // any property change; Enable is handled by its own callback above instead.
            Gain.PropertyChanged += InvalidateOnParameterChanged;
            Q.PropertyChanged += InvalidateOnParameterChanged;
            Slope.PropertyChanged += InvalidateOnParameterChanged;
            Type.PropertyChanged += InvalidateOnParameterChanged;

            // Make all the component properties “synchronizable” across 
            // different views.
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            // Each component asks for synchronization across views only when IsNotInitializing
            // returns true, and that predicate is checked again on every change rather than once
            // here.
            Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Q.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Type.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Reaches the device through the equalizer's Limiter channel module and returns false
        /// while that device is initializing.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !((AdauBasedFreqShapeEqualizer)Layer.Equalizer).Limiter.Channel.Module.Device.IsInitializing;
        }

        /// <summary>
        ///     Gets thrown whenever the filter's respective container synchronizes
        ///     its real-time status against the last editable state values.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            // Copies each editable state into the matching remote state; no command is built here,
            // only the stored remote values are updated.
            Enable.UpdateRemoteState(Enable.EditableState);
            Frequency.UpdateRemoteState(Frequency.EditableState);
            Gain.UpdateRemoteState(Gain.EditableState);
            Q.UpdateRemoteState(Q.EditableState);
            Slope.UpdateRemoteState(Slope.EditableState);
            Type.UpdateRemoteState(Type.EditableState);
        }

        /// <summary>
        ///     Gets thrown whenever the filter device link goes down.
        /// </summary>
        protected override void OnLinkDown()
        {
            // Marks all six remote states as invalid, while the editable states stay as they are
            // so a later realign can restore them.
            Enable.InvalidateRemoteState();
            Frequency.InvalidateRemoteState();
            Gain.InvalidateRemoteState();
            Q.InvalidateRemoteState();
            Slope.InvalidateRemoteState();
            Type.InvalidateRemoteState();
        }

        /// <summary>
        ///     Computes the filter's coefficients given its current editable
        ///     state values.
        /// </summary>
        /// <returns>
        ///     The computed <see cref="IFilterCoefficients"/> values.
        /// </returns>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            // Compute the filter coefficients.
            return Parametric.GetCoefficients(
                           FiltersDefinition.Adau,
                           Type.EditableState,
                           Frequency.EditableState,
                           Gain.EditableState,
                           Q.EditableState,
                           Slope.EditableState);
        }

        /// <summary>
        ///     Gets a cache key to uniquely identify the current filter frequency
        ///     response.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            // Built from the same five values as ComputeCoefficients and without Enable, so an
            // enabled and a disabled filter with equal parameters share a key; keep the two lists
            // in step when adding a parameter.
            return new CacheKey(
                        FiltersDefinition.Adau,
                        Type.EditableState,
                        Frequency.EditableState,
                        Gain.EditableState,
                        Q.EditableState,
                        Slope.EditableState);
        }

        /// <summary>
        ///     Gets the filter's container name.
        /// </summary>
        /// <returns>
        ///     The filter's container name.
        /// </returns>
        protected override string GetContainerName()
        {
            // For example, Id 3 gives "Parametric filter 3".
            return "Parametric filter " + Id.ToString();
        }

        /// <summary>
        ///     Gets the filter's container description.
        /// </summary>
        /// <returns>
        ///     The filter's container description.
        /// </returns>
        protected override string GetContainerDescription()
        {
            // Produces "The <type description in lower case> parametric filter", using the current
            // editable type.
            return "The " +
                   Type.EditableState.GetDescription().ToLower() +
                   " parametric filter";
        }

        /// <summary>
        ///     Gets a status information object that contains specific state
        ///     information regarding the current object.
        /// </summary>
        /// <param name="operation">
        ///     The operation we are about to perform while using the status 
        ///     object.
        /// </param>
        /// <returns>
        ///     The status information object.
        /// </returns>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // The base status comes first, then the six values are added under fixed keys that
            // SetStatus reads back.
            var status = base.GetStatus(operation);

            // The type is boxed as a short, and SetStatus unboxes it with a short cast, so the
            // stored type must stay short; unboxing a boxed value as a different type throws.
            status.Registry["Type"] = (short)Type.EditableState;
            status.Registry["Frequency"] = Frequency.EditableState;
            status.Registry["Gain"] = Gain.EditableState;
            status.Registry["Q"] = Q.EditableState;
            status.Registry["Slope"] = Slope.EditableState;
            status.Registry["Enable"] = Enable.EditableState;

            return status;
        }

        /// <summary>
        ///     Sets up the current object based upon the state contained within 
        ///     the provided state information object.
        /// </summary>
        /// <param name="status">
        ///     The state information object.
        /// </param>
        /// <param name="operation">
        ///     The type of status operation being performed.
        /// </param>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            // The base class is handed the status before the null check, so a null status still
            // reaches it.
            base.SetStatus(status, operation);

            if (status == null)
                return;

            // Try obtain “buf” parameter.
            object buf;
            // A "buf" entry takes precedence over the separate keys. If it is present but not a
            // byte array, nothing is set. If it is absent, all six keys must be present with
            // exactly the boxed types that GetStatus writes (bool, doubles and a short for Type),
            // because each is read with a direct cast.
            if (status.Registry.TryGetValue("buf", out buf))
            {
                // Perform byte conversion.
                var data = buf as byte[];

                // The buffer starts with a version byte that decides the field order of the rest.
                if (data != null)
                {
                    // Create serialization reader to deserialize table from 
                    // bytes.
                    using (var ser = new SerializationReader(data))
                    {
                        // Read version.
                        var version = ser.ReadByte();

                        bool enableFilter;
                        double frequency, gain, q, slope;
                        ParametricFilterType type;

                        // Version 1 reads enable, frequency, gain, Q, slope and then type as
                        // Int16. Version 2 reads type as Int16 first and enable last. Any other
                        // version reads the version 1 order but takes the type as a string name.
                        switch (version)
                        {
                            // The four doubles are always in the order frequency, gain, Q, slope,
                            // in every version.
                            case 1:
                                enableFilter = ser.ReadBoolean();
                                frequency = ser.ReadDouble();
                                gain = ser.ReadDouble();
                                q = ser.ReadDouble();
                                slope = ser.ReadDouble();
                                type = (ParametricFilterType)ser.ReadInt16();
                                break;
                            // Here the type comes first and enable last, the reverse of version 1
                            // at both ends.
                            case 2:
                                type = (ParametricFilterType)ser.ReadInt16();
                                frequency = ser.ReadDouble();
                                gain = ser.ReadDouble();
                                q = ser.ReadDouble();
                                slope = ser.ReadDouble();
                                enableFilter = ser.ReadBoolean();
                                break;
                            // Enum.Parse throws ArgumentException if the stored string is not a
                            // ParametricFilterType name, and the type is parsed case-sensitively.
                            default:
                                enableFilter = ser.ReadBoolean();
                                frequency = ser.ReadDouble();
                                gain = ser.ReadDouble();
                                q = ser.ReadDouble();
                                slope = ser.ReadDouble();
                                type = (ParametricFilterType)System.Enum.Parse(typeof(ParametricFilterType), ser.ReadString());
                                break;
                        }

                        // Set filter state.
                        SetFilterState(type, frequency, gain, q, slope, enableFilter);
                    }
                }
            }
            else
            {
                // Retrieve enable filter.
                var enableFilter = (bool)status.Registry["Enable"];

                // Retrieve frequency.
                var frequency = (double)status.Registry["Frequency"];

                // Retrieve gain.
                var gain = (double)status.Registry["Gain"];

                // Retrieve q.
                var q = (double)status.Registry["Q"];

                // Retrieve slope.
                var slope = (double)status.Registry["Slope"];

                // Retrieve type.
                var type = (ParametricFilterType)(short)status.Registry["Type"];

                // Set filter state.
                SetFilterState(type, frequency, gain, q, slope, enableFilter);
            }
        }

        /// <summary>
        ///     Sets filter state.
        /// </summary>
        void SetFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            // Type is assigned first and Enable last; whatever the order, the re-evaluation below
            // runs only after all six values are in place.
            Type.EditableState = type;
            Frequency.EditableState = frequency;
            Gain.EditableState = gain;
            Q.EditableState = q;
            Slope.EditableState = slope;
            Enable.EditableState = enable;

            // Re-evaluate editable states.
            ReEvaluateEditableStates();
        }

        /// <summary>
        ///     Re-evaluates edit states.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            // Re-evaluate editable states.
            Frequency.ReEvaluateEditableState();
            // Only the four numerical components are re-evaluated; Type and Enable are assigned
            // but not re-evaluated here.
            Gain.ReEvaluateEditableState();
            Q.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }

        /// <summary>
        ///     Gets the commands to execute whenever the current object is 
        ///     required to re-align its real-time status to the state implied by 
        ///     the last set of editable states by the user.
        /// </summary>
        /// <returns>
        ///     The required commands.
        /// </returns>
        public IEnumerable<Command> _GetRealignSubCommands()
        {
            // The method is a lazy iterator, so this cast and the reads of the editable states run
            // only when the caller enumerates the result. It yields a single DSP parameter command
            // and no UI command, with the same argument layout as the setters.
            var equalizer = (AdauBasedFreqShapeEqualizer)Layer.Equalizer;

            // Create command.
            yield return new SetFdLimiterFilterDspParameters(
                                (uint)equalizer.Channel.Module.Index, // module
                                (byte)Id, // filter number
                                (ChannelIdentifier)(byte)(equalizer.Channel.Index + 1), //channel
                                Enable.EditableState,
                                Type.EditableState,
                                Frequency.EditableState,
                                Q.EditableState,
                                Slope.EditableState,
                                Gain.EditableState,
                                equalizer.Channel.Module.DefinitionTableInfo
                             );
        }
        #endregion

        #region IPauseable Members

        /// <summary>
        /// The getter is true if any one of the six components is paused; the setter pauses or
        /// resumes all six together. Both cast each component to IPauseable and dereference it, so
        /// they are only usable after InitializeComponents.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                var result = false;
                result |= ((IPauseable)Type).IsPaused;
                result |= ((IPauseable)Frequency).IsPaused;
                result |= ((IPauseable)Gain).IsPaused;
                result |= ((IPauseable)Q).IsPaused;
                result |= ((IPauseable)Slope).IsPaused;
                result |= ((IPauseable)Enable).IsPaused;

                return result;
            }
            set
            {
                ((IPauseable)Type).IsPaused = value;
                ((IPauseable)Frequency).IsPaused = value;
                ((IPauseable)Gain).IsPaused = value;
                ((IPauseable)Q).IsPaused = value;
                ((IPauseable)Slope).IsPaused = value;
                ((IPauseable)Enable).IsPaused = value;
            }
        }
        #endregion

        #region IProvideViewModelGroupId Members

        /// <summary>
        /// Puts each component back to its StateDetails default, skipping any component or details
        /// that are still null. The order is frequency, Q, slope, gain, enable, type, and no
        /// re-evaluation follows, unlike SetFilterState.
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

        /// <summary>
        ///     Stores enable status.
        /// </summary>
        public void StoreEnableStatus()
        {
            // Once a value is stored, later calls are ignored until RestoreEnableStatus clears the
            // flag, so nested store calls keep the earliest state.
            if (m_enableStored)
                return;

            m_prevEnableStatus = Enable.EditableState;
            m_enableStored = true;
        }

        /// <summary>
        ///     Restores enable status.
        /// </summary>
        public void RestoreEnableStatus()
        {
            // While the device is initializing, nothing happens and the stored value and flag are
            // kept, so a later call made after initialization can still restore them.
            if (IsNotInitializing() && m_enableStored)
            {
                Enable.EditableState = m_prevEnableStatus;
                m_enableStored = false;
            }
        }
        #endregion
    }
}
