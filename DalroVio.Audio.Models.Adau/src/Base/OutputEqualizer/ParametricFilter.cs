/*
 * Models one parametric band of an output-equalizer channel on an ADAU-based module. The band
 * holds six remoteable components: enable, frequency, gain, Q, slope and filter type. Each
 * component's callback sends a UI command and a DSP command for the band, carrying every current
 * editable state with its own new value swapped in. InitializeComponents must run once a Layer is
 * attached, because it reads Layer.Equalizer and creates all six components. Parameter changes
 * invalidate the cached coefficients, which are rebuilt from the editable states. GetStatus and
 * SetStatus save and restore the band through a status registry that also accepts versioned byte
 * buffers.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;


namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer
{
    /// <summary>
    /// Channel and Module are reached through the layer's output equalizer when a Layer is
    /// attached, and otherwise through the parent chain.
    /// </summary>
    public sealed class ParametricFilter : AdauBasedOutputEqualizerFilter, IParametricFilter
    {
        /// <summary>
        /// Backing field for IsAvailable; it stays false until InitializeComponents sets it to
        /// true.
        /// </summary>
        private bool m_IsAvailable;

        /// <summary>
        /// Sent as the filter index byte in every command, used to look up the UI area offset, and
        /// shown in the container name.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Like the other five components, this is null until InitializeComponents creates it.
        /// </summary>
        public RemoteableComponent.WithCommand<double> Frequency { get; private set; }

        public RemoteableComponent.WithCommand<double> Gain { get; private set; }

        public RemoteableComponent.WithCommand<double> Q { get; private set; }

        public RemoteableComponent.WithCommand<double> Slope { get; private set; }

        public RemoteableComponent.WithCommand<ParametricFilterType> Type { get; private set; }

        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }

        /// <summary>
        /// Only a real change does anything. Going unavailable first forces Enable off, both
        /// locally and remotely, and then raises the change with the old and new values. Going
        /// available raises the same change, which OnParametricFilterPropertyChanged answers by
        /// pushing the band in a disabled state.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return this.m_IsAvailable;
            }
            set
            {
                if (value != m_IsAvailable)
                {
                    var old_value = this.m_IsAvailable;
                    this.m_IsAvailable = value;
                    if (!this.m_IsAvailable)
                    {
                        // The editable state is cleared before the remote state is updated, so the
                        // remote state ends up off as well.
                        this.Enable.EditableState = false;
                        this.Enable.UpdateRemoteState(false);
                    }

                    // The typed old and new values are needed: OnParametricFilterPropertyChanged
                    // casts the event args to read NewValue.
                    this.OnPropertyChanged(nameof(IsAvailable), old_value, m_IsAvailable);
                }
            }
        }

        /// <summary>
        /// The cast requires the layer's equalizer to be an AdauBasedOutputEqualizer; any other
        /// type throws InvalidCastException.
        /// </summary>
        public AdauBasedChannel Channel => (this.Layer != null) ? ((AdauBasedOutputEqualizer)this.Layer.Equalizer).Channel : this.ParentOrDefault<AdauBasedChannel>();

        /// <summary>
        /// This follows the same route as Channel, but takes the module from the channel when a
        /// Layer exists.
        /// </summary>
        public AdauBasedModule Module => (this.Layer != null) ? ((AdauBasedOutputEqualizer)this.Layer.Equalizer).Channel.Module : this.ParentOrDefault<AdauBasedModule>();

        /// <summary>
        /// Only the id is stored here; the components come later, from InitializeComponents.
        /// </summary>
        internal ParametricFilter(int id)
        {
            this.Id = id;
        }

        /// <summary>
        /// The iterator below gets the base enumeration through this plain helper method instead of
        /// using base access inside its own iterator body.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// The base components come first, then the six band components in a fixed order. Before
        /// initialization those six are still null.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var c in GetBaseComponents())
                yield return c;

            yield return Enable;
            yield return Frequency;
            yield return Gain;
            yield return Q;
            yield return Slope;
            yield return Type;
        }

        /// <summary>
        /// This mirrors Enable's editable state. Before Enable exists the getter reports true and
        /// the setter has no effect.
        /// </summary>
        public override bool IsEnabled
        {
            get => this.Enable?.EditableState ?? true;
            set
            {
                if (this.Enable != null)
                    this.Enable.EditableState = value;
            }
        }

        /// <summary>
        /// The order of these steps matters. The change handler is attached only at the end, so
        /// setting IsAvailable to true here sends no command. Enable is created before the others
        /// because the flat-sample setup and its change hook below read it.
        /// </summary>
        protected override void InitializeComponents()
        {
            // m_IsAvailable starts false, so this is a real change, but the false branch that
            // touches Enable cannot run here.
            this.IsAvailable = true;
            base.InitializeComponents();

            // Every callback below checks Enable.EditableState when it runs, so Enable has to
            // exist before any of them can fire.
            this.Enable = this.CreateEnableComponent();

            // A null Layer throws a NullReferenceException here. A non-ADAU equalizer fails the
            // cast.
            var equalizer = (AdauBasedEqualizer)this.Layer.Equalizer;

            // While Enable is off, a frequency change stays local. The value goes out later, when
            // Enable's own callback sends all current states. ChannelIdentifier is one higher than
            // the zero-based channel index, so Channel.Index 0 is sent as 1.
            this.Frequency = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricFrequencyStateDescriptor.Instance),
                value =>
                {
                    if (this.Enable.EditableState)
                    {
                        // The UI command also carries the offset of this band's area, found by
                        // processing block, channel index and filter id. The DSP command carries
                        // the module's definition table info.
                        this.Module.InvokeUiDspSetCommands(
                            new SetOutputEqFilterUiParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                value,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                value,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo));
                    }
                },
                this.IsNotInitializing,
                nameof(this.Frequency));

            // Works the same way as Frequency, but the new value goes into the gain slot and the
            // other five states are read live.
            this.Gain = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricGainStateDescriptor.Instance),
                value =>
                {
                    if (this.Enable.EditableState)
                    {
                        this.Module.InvokeUiDspSetCommands(
                            new SetOutputEqFilterUiParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                value,

                                this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                value,

                                this.Channel.Module.DefinitionTableInfo));
                    }
                },
                this.IsNotInitializing,
                nameof(this.Gain));

            // Works the same way as Frequency, with the new value in the Q slot. The range in
            // these state details is swapped when Type changes.
            this.Q = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance),
                value =>
                {
                    if (this.Enable.EditableState)
                    {
                        this.Module.InvokeUiDspSetCommands(
                            new SetOutputEqFilterUiParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                value,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                value,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo));
                    }
                },
                this.IsNotInitializing,
                nameof(this.Q));

            // Works the same way as Frequency, with the new value in the slope slot.
            this.Slope = new RemoteableComponent.WithCommand<double>(
                this,
                equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricSlopeStateDescriptor.Instance),
                value =>
                {
                    if (this.Enable.EditableState)
                    {
                        this.Module.InvokeUiDspSetCommands(
                            new SetOutputEqFilterUiParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                value,
                                this.Gain.EditableState,

                                this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                value,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo));
                    }
                },
                this.IsNotInitializing,
                nameof(this.Slope));

            // The type uses enumerable state details rather than numeric ones. Its new value fills
            // the type slot in both commands.
            this.Type = new RemoteableComponent.WithCommand<ParametricFilterType>(
                this,
                equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(ParametricTypeStateDescriptor.Instance),
                value =>
                {
                    if (this.Enable.EditableState)
                    {
                        this.Module.InvokeUiDspSetCommands(
                            new SetOutputEqFilterUiParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                value,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                this.Enable.EditableState,
                                value,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo));
                    }
                },
                this.IsNotInitializing,
                nameof(this.Type));

            // The cast assumes the base class supplied an editable generator. A disabled band
            // draws flat response samples.
            var generator = (EditableFilterFrequencyResponseGenerator)this.FrequencyResponseGenerator;
            generator.UseFlatSamples = !this.Enable.EditableState;

            // Keeps the flat-sample flag in step with Enable, and re-raises the change as
            // IsEnabled for listeners of the filter.
            this.Enable.ExecuteOnEditableStateChanged(
                (s, e) =>
                {
                    // The cast assumes Enable raises the typed bool event args; any other args
                    // type would throw here.
                    var ee = (DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)e;
                    generator.UseFlatSamples = !ee.NewValue;
                    this.OnPropertyChanged(nameof(IsEnabled));
                });

            // These four numeric parameters share one handler. Type is covered separately below.
            this.Frequency.PropertyChanged += this.InvalidateOnParameterChanged;
            this.Gain.PropertyChanged += this.InvalidateOnParameterChanged;
            this.Q.PropertyChanged += this.InvalidateOnParameterChanged;
            this.Slope.PropertyChanged += this.InvalidateOnParameterChanged;

            // A type change invalidates the coefficients and then picks the Q range. LowShelf and
            // HighShelf use the low/high Q descriptor; every other type uses the normal Q
            // descriptor.
            this.Type.ExecuteOnEditableStateChanged((s, e) =>
            {
                this.InvalidateCoefficients();

                if (this.Type.EditableState == ParametricFilterType.LowShelf ||
                    this.Type.EditableState == ParametricFilterType.HighShelf)
                    this.Q.UpdateStateDetails(equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQLowHighStateDescriptor.Instance));
                else
                    this.Q.UpdateStateDetails(equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance));
            });

            // This handler is attached last, so the IsAvailable change raised during
            // initialization is not answered.
            this.PropertyChanged += OnParametricFilterPropertyChanged;
            this.Enable.PropertyChanged += this.Enable_PropertyChanged;
        }

        /// <summary>
        /// This handler is attached to Enable but has an empty body.
        /// </summary>
        private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only IsAvailable changes are handled. When the band becomes available, the full current
        /// state is pushed with the enable flag forced to false, and with an extra true argument
        /// that the component callbacks never pass.
        /// </summary>
        private void OnParametricFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IsAvailable):
                    if (((DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)e).NewValue == true)
                    {
                        this.Module.InvokeUiDspSetCommands(
                        new SetOutputEqFilterUiParameters(
                            (uint)this.Module.Index,
                            (byte)this.Id,
                            (ChannelIdentifier)(this.Channel.Index + 1),

                            false,
                            this.Type.EditableState,
                            this.Frequency.EditableState,
                            this.Q.EditableState,
                            this.Slope.EditableState,
                            this.Gain.EditableState,

                            this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                false,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo), true);
                    }
                    break;
            }
        }

        /// <summary>
        /// This reads the device's initializing flag through the layer path alone, so it needs a
        /// Layer with an output equalizer even where Module could fall back to the parent chain.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !((AdauBasedOutputEqualizer)this.Layer.Equalizer).Channel.Module.Device.IsInitializing;
        }

        /// <summary>
        /// Unlike the other callbacks, this one has no enable check. Both turning on and turning
        /// off are sent, each carrying all five other current states, and that is how changes made
        /// while disabled reach the module.
        /// </summary>
        protected override RemoteableComponent.WithCommand<bool> CreateEnableComponent()
        {
            return new RemoteableComponent.WithCommand<bool>(
                this,
                ((AdauBasedEqualizer)base.Layer.Equalizer).GetStateDetails<BooleanStateDetails>(ParametricEnableStateDescriptor.Instance),
                value =>
                {
                    this.Module.InvokeUiDspSetCommands(
                        new SetOutputEqFilterUiParameters(
                            (uint)this.Module.Index,
                            (byte)this.Id,
                            (ChannelIdentifier)(this.Channel.Index + 1),

                            value,
                            this.Type.EditableState,
                            this.Frequency.EditableState,
                            this.Q.EditableState,
                            this.Slope.EditableState,
                            this.Gain.EditableState,

                            this.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutputEQ_Filters, channelId: this.Channel.Index, filterId: this.Id)),

                            new SetOutputEqFilterDspParameters(
                                (uint)this.Module.Index,
                                (byte)this.Id,
                                (ChannelIdentifier)(this.Channel.Index + 1),

                                value,
                                this.Type.EditableState,
                                this.Frequency.EditableState,
                                this.Q.EditableState,
                                this.Slope.EditableState,
                                this.Gain.EditableState,

                                this.Channel.Module.DefinitionTableInfo));
                },
                this.IsNotInitializing,
                nameof(this.Enable));
        }

        /// <summary>
        /// Each component's editable state is passed to UpdateRemoteState, with Enable handled
        /// first.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            this.Enable.UpdateRemoteState(this.Enable.EditableState);
            this.Frequency.UpdateRemoteState(this.Frequency.EditableState);
            this.Gain.UpdateRemoteState(this.Gain.EditableState);
            this.Q.UpdateRemoteState(this.Q.EditableState);
            this.Slope.UpdateRemoteState(this.Slope.EditableState);
            this.Type.UpdateRemoteState(this.Type.EditableState);
        }

        /// <summary>
        /// When the link drops, the remote state of all six components is invalidated.
        /// </summary>
        protected override void OnLinkDown()
        {
            this.Enable.InvalidateRemoteState();
            this.Frequency.InvalidateRemoteState();
            this.Gain.InvalidateRemoteState();
            this.Q.InvalidateRemoteState();
            this.Slope.InvalidateRemoteState();
            this.Type.InvalidateRemoteState();
        }

        /// <summary>
        /// The Enable state is left out of the computation. A disabled band is handled by the
        /// generator's flat samples, not by these coefficients.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Parametric.GetCoefficients(FiltersDefinition.ADAU1452, this.Type.EditableState, this.Frequency.EditableState, this.Gain.EditableState, this.Q.EditableState, this.Slope.EditableState);
        }

        /// <summary>
        /// The key is built from the same five inputs as ComputeCoefficients, so bands with equal
        /// settings share a key.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(FiltersDefinition.ADAU1452, this.Type.EditableState, this.Frequency.EditableState, this.Gain.EditableState, this.Q.EditableState, this.Slope.EditableState);
        }

        /// <summary>
        /// For example, Id 3 gives "Parametric filter 3".
        /// </summary>
        protected override string GetContainerName()
        {
            return "Parametric filter " + this.Id.ToString();
        }

        /// <summary>
        /// The type's description is lower-cased into a sentence; for a type described as "Peak",
        /// the result is "The peak parametric filter".
        /// </summary>
        protected override string GetContainerDescription()
        {
            return "The " + this.Type.EditableState.GetDescription().ToLower() + " parametric filter";
        }

        /// <summary>
        /// Type is stored as a short. The registry branch of SetStatus unboxes it as a short, so
        /// the two must stay matched.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);

            status.Registry[nameof(this.IsAvailable)] = this.IsAvailable;
            status.Registry[nameof(this.Type)] = (short)this.Type.EditableState;
            status.Registry[nameof(this.Frequency)] = this.Frequency.EditableState;
            status.Registry[nameof(this.Gain)] = this.Gain.EditableState;
            status.Registry[nameof(this.Q)] = this.Q.EditableState;
            status.Registry[nameof(this.Slope)] = this.Slope.EditableState;
            status.Registry[nameof(this.Enable)] = this.Enable.EditableState;

            return status;
        }

        /// <summary>
        /// A bool IsAvailable entry is applied first, before any band value is set; a missing or
        /// non-bool entry is ignored. The band values then come from a "buf" byte array if one
        /// exists, and otherwise from separate registry entries.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            if (status.Registry.TryGetValue(nameof(this.IsAvailable), out object is_available) && is_available is bool b)
            {
                this.IsAvailable = b;
            }

            // If "buf" exists but is not a byte array, nothing else is restored, not even the
            // separate registry entries.
            if (status.Registry.TryGetValue("buf", out object value))
            {
                if (value is byte[] buf)
                {
                    using (SerializationReader reader = new SerializationReader(buf))
                    {
                        // The first byte selects the field layout that follows.
                        byte version = reader.ReadByte();

                        bool enable;
                        double frequency;
                        double gain;
                        double q;
                        double slope;
                        ParametricFilterType type;

                        switch (version)
                        {
                            // In version 1, enable comes first and the type comes last, as an
                            // Int16.
                            case 0x01:
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                type = (ParametricFilterType)reader.ReadInt16();
                                break;
                            // Version 2 reverses the order: the Int16 type comes first and enable
                            // comes last.
                            case 0x02:
                                type = (ParametricFilterType)reader.ReadInt16();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                enable = reader.ReadBoolean();
                                break;
                            // Any other version byte reads the version 1 order but takes the type
                            // as a name string. Enum.Parse throws on a name it does not know.
                            default:
                                enable = reader.ReadBoolean();
                                frequency = reader.ReadDouble();
                                gain = reader.ReadDouble();
                                q = reader.ReadDouble();
                                slope = reader.ReadDouble();
                                type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), reader.ReadString());
                                break;
                        }

                        SetFilterState(
                            type: type,
                            frequency: frequency,
                            gain: gain,
                            q: q,
                            slope: slope,
                            enable: enable);
                    }
                }
            }
            else
            {
                // Each entry must exist and must be boxed as exactly the type unboxed here. Type
                // must be a boxed short, which is how GetStatus writes it.
                var enable = (bool)status.Registry[nameof(this.Enable)];
                var frequency = (double)status.Registry[nameof(this.Frequency)];
                var gain = (double)status.Registry[nameof(this.Gain)];
                var q = (double)status.Registry[nameof(this.Q)];
                var slope = (double)status.Registry[nameof(this.Slope)];
                var type = (ParametricFilterType)(short)status.Registry[nameof(this.Type)];

                SetFilterState(
                    type: type,
                    frequency: frequency,
                    gain: gain,
                    q: q,
                    slope: slope,
                    enable: enable);
            }
        }

        /// <summary>
        /// Type is assigned first, so its change hook can switch Q's range before Q is set. Enable
        /// is assigned last: while the band stays disabled, the parameter callbacks send nothing
        /// and the final Enable change sends the whole state.
        /// </summary>
        private void SetFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            this.Type.EditableState = type;
            this.Frequency.EditableState = frequency;
            this.Gain.EditableState = gain;
            this.Q.EditableState = q;
            this.Slope.EditableState = slope;
            this.Enable.EditableState = enable;

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Only the four numeric components are re-evaluated; Type and Enable are not.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            this.Frequency.ReEvaluateEditableState();
            this.Gain.ReEvaluateEditableState();
            this.Q.ReEvaluateEditableState();
            this.Slope.ReEvaluateEditableState();
        }

        /// <summary>
        /// These explicit implementations expose the same component instances through the filter
        /// interfaces, typed as editable components.
        /// </summary>
        IEditableComponent<double> IParametricFilter.Gain => this.Gain;

        IEditableComponent<double> IParametricFilter.Q => this.Q;

        IEditableComponent<ParametricFilterType> IParametricFilter.Type => this.Type;

        IEditableComponent<bool> IEqualizerFilter.Enable => this.Enable;

        IEditableComponent<double> IEqualizerFilter.Frequency => this.Frequency;

        IEditableComponent<double> IEqualizerFilter.Slope => this.Slope;

        /// <summary>
        /// Yields only the DSP command, with no UI command, built from the current editable states
        /// including Enable.
        /// </summary>
        public IEnumerable<Command> _GetRealignSubCommands()
        {
            yield return new SetOutputEqFilterDspParameters(
                (uint)this.Module.Index,
                (byte)this.Id,
                (ChannelIdentifier)(this.Channel.Index + 1),

                this.Enable.EditableState,
                this.Type.EditableState,
                this.Frequency.EditableState,
                this.Q.EditableState,
                this.Slope.EditableState,
                this.Gain.EditableState,

                this.Channel.Module.DefinitionTableInfo);
        }

        /// <summary>
        /// Reads as paused if any one component is paused. Setting it applies the same value to all
        /// six.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                bool paused = false;
                paused |= this.Type.IsPaused;
                paused |= this.Frequency.IsPaused;
                paused |= this.Gain.IsPaused;
                paused |= this.Q.IsPaused;
                paused |= this.Slope.IsPaused;
                paused |= this.Enable.IsPaused;

                return paused;
            }
            set
            {
                this.Type.IsPaused = value;
                this.Frequency.IsPaused = value;
                this.Gain.IsPaused = value;
                this.Q.IsPaused = value;
                this.Slope.IsPaused = value;
                this.Enable.IsPaused = value;
            }
        }

        /// <summary>
        /// Each field is reset only when its component and state details exist, so Reset is
        /// harmless before initialization. Type is reset last, after Q took its default under the
        /// previous type's Q range, so Q is then re-evaluated in the new type's range.
        /// </summary>
        public override void Reset()
        {
            if (this.Frequency != null && this.Frequency.StateDetails != null)
                this.Frequency.EditableState = this.Frequency.StateDetails.Default;

            if (this.Q != null && this.Q.StateDetails != null)
                this.Q.EditableState = this.Q.StateDetails.Default;

            if (this.Slope != null && this.Slope.StateDetails != null)
                this.Slope.EditableState = this.Slope.StateDetails.Default;

            if (this.Gain != null && this.Gain.StateDetails != null)
                this.Gain.EditableState = this.Gain.StateDetails.Default;

            // Enable is reset after the four numeric fields and before Type.
            if (this.Enable != null && this.Enable.StateDetails != null)
                this.Enable.EditableState = this.Enable.StateDetails.Default;

            if (this.Type != null && this.Type.StateDetails != null)
            {
                this.Type.EditableState = this.Type.StateDetails.Default;
                this.Q?.ReEvaluateEditableState();
            }
        }
    }
}
