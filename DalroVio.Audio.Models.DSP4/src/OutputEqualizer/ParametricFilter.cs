/*
 * Models one parametric filter of a DSP4 output-equalizer channel. It exposes enable, frequency,
 * gain, Q, slope and type as editable components, and each one sends its own command to the parent
 * amplifier, with a 250 ms delay argument, unless the amplifier is initializing. Local edited
 * values drive the coefficients, the cache key, saved presets and status snapshots. Device reports
 * and link loss change only the remote side of each component. InitializeComponents creates every
 * component, so until it has run most members would dereference null; only IsEnabled and Reset
 * guard against that.
 */
namespace DalroVio.Audio.Models.DSP4.OutputEqualizer;

using System;
using System.Collections.Generic;

using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using Descriptors = DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using static DalroVio.Entities.Components.Base.RemoteableComponent;

using CommandsSetSlope = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetSlope;
using CommandsSetQ = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetQ;
using CommandsSetType = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetType;
using CommandsSetEnable = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetEnable;
using CommandsSetFrequency = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetFrequency;
using CommandsSetGain = DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetGain;
using DalroVio.Audio.Common.Operations.KDSP;

/// <summary>
/// Parametric filter
/// </summary>
public sealed class ParametricFilter : DSP4OutputEqualizerFilter, IParametricFilter
{
    #region Public Properties
    /// <summary>
    /// Gets parametric filter identifier.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The enable value : If set to false, this filter config is passed on but disabled.
    /// </summary>
    public WithCommand<bool> Enable { get; private set; }

    /// <summary>
    /// Gets component frequency.
    /// </summary>
    public WithCommand<double> Frequency { get; private set; }
    IEditableComponent<double> IEqualizerFilter.Frequency { get { return this.Frequency; } }

    /// <summary>
    /// Gets component gain.
    /// </summary>
    public WithCommand<double> Gain { get; private set; }

    /// <summary>
    /// Gets component Q.
    /// </summary>
    public WithCommand<double> Q { get; private set; }

    /// <summary>
    /// Gets component slope.
    /// </summary>
    public WithCommand<double> Slope { get; private set; }
    IEditableComponent<double> IEqualizerFilter.Slope { get { return this.Slope; } }

    /// <summary>
    /// Type of filter : The type of filter, notch (band-reject), low shelf, or high shelf.
    /// </summary>
    public WithCommand<ParametricFilterType> Type { get; private set; }

    /// <summary>
    /// Always reports the filter as available, and any value assigned through the interface is
    /// discarded.
    /// </summary>
    bool IEqualizerFilter.IsAvailable { get { return true; } set { } } 

    IEditableComponent<bool> IEqualizerFilter.Enable { get { return this.Enable; } }

    IEditableComponent<double> IParametricFilter.Q { get { return this.Q; } }

    IEditableComponent<ParametricFilterType> IParametricFilter.Type { get { return this.Type; } }

    IEditableComponent<double> IParametricFilter.Gain { get { return this.Gain; } }
    #endregion

    #region Private Fields
    /// <summary>
    /// Passed with every command this filter sends, including the locking command.
    /// </summary>
    private readonly static TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

    private const bool RESET_DEADLINE = false;
    #endregion

    #region Constructors
    /// <summary>
    /// Only the identifier is set here, because the components are built later in
    /// InitializeComponents. Id is the index into the per-channel parameter collections and is
    /// narrowed to a byte in every device command.
    /// </summary>
    internal ParametricFilter(int id) => this.Id = id;
    #endregion

    #region Private Methods
    /// <summary>
    /// Wraps the base call so the iterator in GetComponents can enumerate the inherited components
    /// first.
    /// </summary>
    private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

    /// <summary>
    /// Walks the container parents to find the owning DSP4. Every command send and the initializing
    /// check go through it, so the filter must already be attached under a DSP4.
    /// </summary>
    private DSP4 GetParentAmplifier() => (this as IComponentContainer).Parent<DSP4>();

    /// <summary>
    /// Passed as the condition argument to every component's command and synchronization hooks; it
    /// is false while the parent amplifier is initializing.
    /// </summary>
    private bool IsNotInitializing() => !this.GetParentAmplifier().IsInitializing;

    /// <summary>
    /// Only the four numeric components are re-evaluated here; Enable and Type are not.
    /// </summary>
    private void ReEvaluateEditableStates()
    {
        this.Frequency.ReEvaluateEditableState();
        this.Gain.ReEvaluateEditableState();
        this.Q.ReEvaluateEditableState();
        this.Slope.ReEvaluateEditableState();
    }

    /// <summary>
    /// Applies a complete local filter state in one step, as restored from a status snapshot, and
    /// then re-evaluates the numeric components.
    /// </summary>
    private void SetFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
    {
        this.Type.EditableState = type;
        this.Frequency.EditableState = frequency;
        this.Gain.EditableState = gain;
        this.Q.EditableState = q;
        this.Slope.EditableState = slope;
        this.Enable.EditableState = enable;

        this.ReEvaluateEditableStates();
    }

    /// <summary>
    /// Counterpart of SetFilterState for values the device reports: only remote states are written,
    /// and the local edits stay as they are.
    /// </summary>
    private void SetRemoteFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
    {
        this.Type.UpdateRemoteState(type);
        this.Frequency.UpdateRemoteState(frequency);
        this.Gain.UpdateRemoteState(gain);
        this.Q.UpdateRemoteState(q);
        this.Slope.UpdateRemoteState(slope);
        this.Enable.UpdateRemoteState(enable);

        this.ReEvaluateEditableStates();
    }

    #endregion

    #region Overriden Methods

    /// <summary>
    /// Built from the local editable values rather than the remote ones, using the DSP4 filter
    /// definition. Enable is not an input here; a disabled filter is handled by the flat-sample
    /// flag on the response generator instead.
    /// </summary>
    protected override IFilterCoefficients ComputeCoefficients()
    {
        return Parametric.GetCoefficients(FiltersDefinition.DSP4, this.Type.EditableState, this.Frequency.EditableState, this.Gain.EditableState, this.Q.EditableState, this.Slope.EditableState);
    }

    /// <summary>
    /// Locking is stored on the amplifier as one flat table covering all channels. On change, the
    /// whole current table is fetched, this filter's slot is overwritten and the full table is sent
    /// for the current preset.
    /// </summary>
    protected override RemoteableComponent<LockingType> CreateLockingComponent()
    {
        var index = ( this.Layer.Equalizer as DSP4OutputEqualizer ).Channel.Index;

        return new RemoteableComponent.WithCommand<LockingType>(this, this.Layer.Equalizer.GetStateDetails<EnumerableStateDetails<LockingType>>(Descriptors.ParametricLockingStateDescriptor.Instance), value =>
        {
            var parameters = this.GetParentAmplifier().GetOutputEqParameters();
            // The slot is Id plus channel index times 16. For example, channel 2, filter 3 gives 3
            // + 2 * 16 = 35.
            parameters.ChannelParametricFilters[this.Id + index * 16] = value;

            this.GetParentAmplifier().InvokeCommand(new SetOutputEqLocking(parameters, PresetNumberEnum.Current), m_InvokeDelay);
        });
    }

    /// <summary>
    /// Yields the inherited components first, then the six filter parameters.
    /// </summary>
    protected override IEnumerable<IComponent> GetComponents()
    {
        foreach (IComponent component in this.GetBaseComponents())
        {
            yield return component;
        }

        yield return this.Enable;
        yield return this.Frequency;
        yield return this.Gain;
        yield return this.Q;
        yield return this.Slope;
        yield return this.Type;
    }

    /// <summary>
    /// Depends on Type already being initialized; the type's description is lower-cased into the
    /// sentence.
    /// </summary>
    protected override string GetContainerDescription() => $"The {this.Type.EditableState.GetDescription().ToLower()} parametric filter";

    protected override string GetContainerName() => $"Parametric filter {this.Id}";

    public override bool IsEnabled
    {
        // Reports enabled before the Enable component exists; a value set at that point is
        // dropped.
        get => this.Enable?.EditableState ?? true;
        set
        {
            if (this.Enable != null)
            {
                this.Enable.EditableState = value;
            }
        }
    }

    /// <summary>
    /// The channel identifier is the channel index narrowed to a byte. Enable must be created
    /// before the flat-sample flag is first set from it below.
    /// </summary>
    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        var equalizer = this.Layer.Equalizer;

        DSPChannelIdentifier channelIdentifier = (DSPChannelIdentifier)(byte)( this.Layer.Equalizer as DSP4OutputEqualizer ).Channel.Index;

        // Changing Enable resends the whole filter configuration, meaning all six parameters, so
        // the device gets the current local values along with the new enable flag.
        this.Enable = new WithCommand<bool>(this, equalizer.GetStateDetails<BooleanStateDetails>(Descriptors.ParametricEnableStateDescriptor.Instance), value =>
        {
            var amplifier = GetParentAmplifier();

            amplifier.InvokeCommand(new CommandsSetEnable(channelIdentifier, (byte)this.Id, value), m_InvokeDelay);
            amplifier.InvokeCommand(new CommandsSetFrequency(channelIdentifier, (byte)this.Id, this.Frequency.EditableState), m_InvokeDelay);
            amplifier.InvokeCommand(new CommandsSetGain(channelIdentifier, (byte)this.Id, this.Gain.EditableState), m_InvokeDelay);
            amplifier.InvokeCommand(new CommandsSetQ(channelIdentifier, (byte)this.Id, this.Q.EditableState), m_InvokeDelay);
            amplifier.InvokeCommand(new CommandsSetSlope(channelIdentifier, (byte)this.Id, this.Slope.EditableState), m_InvokeDelay);
            amplifier.InvokeCommand(new CommandsSetType(channelIdentifier, (byte)this.Id, this.Type.EditableState), m_InvokeDelay);
        }, this.IsNotInitializing, "enable");

        // Frequency is cast to short before it is sent, so any fractional part is truncated; for
        // example 1000.7 is sent as 1000. The other numeric values are passed through unchanged.
        this.Frequency = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(Descriptors.ParametricFrequencyStateDescriptor.Instance), value => this.GetParentAmplifier().InvokeCommand(new CommandsSetFrequency(channelIdentifier, (byte)this.Id, (short)value), m_InvokeDelay), this.IsNotInitializing, "frequency");
        this.Gain = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(Descriptors.ParametricGainStateDescriptor.Instance), value => this.GetParentAmplifier().InvokeCommand(new CommandsSetGain(channelIdentifier, (byte)this.Id, value), m_InvokeDelay), this.IsNotInitializing, "gain");
        this.Q = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(Descriptors.ParametricQStateDescriptor.Instance), value => this.GetParentAmplifier().InvokeCommand(new CommandsSetQ(channelIdentifier, (byte)this.Id, value), m_InvokeDelay), this.IsNotInitializing, "q");
        this.Slope = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(Descriptors.ParametricSlopeStateDescriptor.Instance), value => this.GetParentAmplifier().InvokeCommand(new CommandsSetSlope(channelIdentifier, (byte)this.Id, value), m_InvokeDelay), this.IsNotInitializing, "slope");
        this.Type = new WithCommand<ParametricFilterType>(this, equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(Descriptors.ParametricTypeStateDescriptor.Instance), value => this.GetParentAmplifier().InvokeCommand(new CommandsSetType(channelIdentifier, (byte)this.Id, value), m_InvokeDelay), this.IsNotInitializing, "type");

        (this.FrequencyResponseGenerator as EditableFilterFrequencyResponseGenerator).UseFlatSamples = !this.Enable.EditableState;

        // Keeps the response generator's flat-sample flag in step with later Enable changes, then
        // raises a change notification for IsEnabled, which is derived from Enable.
        this.Enable.ExecuteOnEditableStateChanged((s, e) =>
        {
            // Assumes the editable-state event always carries the typed boolean arguments; any
            // other argument type would throw here.
            var eventArgs = (ComponentModel.PropertyChangedEventArgs<bool>)e;

            ( this.FrequencyResponseGenerator as EditableFilterFrequencyResponseGenerator ).UseFlatSamples = !eventArgs.NewValue;

            this.OnPropertyChanged(nameof(this.IsEnabled));
        });

        // Only the five shaping parameters are wired to invalidation. Enable changes reach the
        // response through the flat-sample flag instead.
        this.Frequency.PropertyChanged += this.InvalidateOnParameterChanged;
        this.Gain.PropertyChanged += this.InvalidateOnParameterChanged;
        this.Q.PropertyChanged += this.InvalidateOnParameterChanged;
        this.Slope.PropertyChanged += this.InvalidateOnParameterChanged;
        this.Type.PropertyChanged += this.InvalidateOnParameterChanged;

        // All seven components, Locking included, request synchronization when their editable
        // state is changing, gated by the same initializing check.
        this.Enable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Frequency.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Gain.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Q.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Slope.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Type.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
        this.Locking.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
    }

    /// <summary>
    /// Filter values come from this filter's Id slot in the channel collection. Locking comes from
    /// the channel's own locking collection, indexed by Id alone rather than by the flattened
    /// channel-wide slot.
    /// </summary>
    protected override void OnImportParameters(ChannelParametersCollection collection)
    {
        ParametricFilterParametersCollection parameters = collection.ParametricFilters[this.Id];

        this.Enable.EditableState = parameters.IsEnabled;
        this.Frequency.EditableState = parameters.Frequency;
        this.Gain.EditableState = parameters.Gain;
        this.Q.EditableState = parameters.Q;
        this.Slope.EditableState = parameters.Slope;
        this.Type.EditableState = parameters.Type;
        this.Locking.EditableState = collection.Locking.ParametricFilters[this.Id];
    }

    /// <summary>
    /// Called when the link is lost: the remote side of all seven components, Locking included, is
    /// invalidated while the local edits are kept.
    /// </summary>
    protected override void OnLinkDown()
    {
        this.Enable.InvalidateRemoteState();
        this.Frequency.InvalidateRemoteState();
        this.Gain.InvalidateRemoteState();
        this.Q.InvalidateRemoteState();
        this.Slope.InvalidateRemoteState();
        this.Type.InvalidateRemoteState();
        this.Locking.InvalidateRemoteState();
    }

    /// <summary>
    /// Uses the per-channel locking collection, so the slot is Id alone.
    /// </summary>
    protected override void OnPopulateLockingParameters(ChannelLockingParametersCollection collection) => collection.ParametricFilters[this.Id] = this.Locking.EditableState;

    /// <summary>
    /// Writes the local values into this filter's preset slot, then the locking value into the
    /// channel's locking collection.
    /// </summary>
    protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
    {
        ParametricFilterParametersCollection parameters = collection.ParametricFilters[this.Id];
        parameters.IsEnabled = this.Enable.EditableState;
        parameters.Type = this.Type.EditableState;
        parameters.Frequency = this.Frequency.EditableState;
        parameters.Q = this.Q.EditableState;
        parameters.Gain = this.Gain.EditableState;
        parameters.Slope = this.Slope.EditableState;

        this._PopulateLockingParameters(collection.Locking);
    }

    /// <summary>
    /// Treats the device as holding exactly the local values by copying each editable state,
    /// Locking included, into its remote state.
    /// </summary>
    protected override void OnRealignRemoteStateFromEditableState()
    {
        this.Enable.UpdateRemoteState(this.Enable.EditableState);
        this.Frequency.UpdateRemoteState(this.Frequency.EditableState);
        this.Gain.UpdateRemoteState(this.Gain.EditableState);
        this.Q.UpdateRemoteState(this.Q.EditableState);
        this.Slope.UpdateRemoteState(this.Slope.EditableState);
        this.Type.UpdateRemoteState(this.Type.EditableState);
        this.Locking.UpdateRemoteState(this.Locking.EditableState);
    }

    /// <summary>
    /// Applies a device report to the remote states. If the reported type is not a defined enum
    /// value, the local type is kept, a synchronization of that type is requested, and the filter
    /// is reported as disabled. For example, an out-of-range type code yields remote Enable false
    /// and remote Type equal to the current local type.
    /// </summary>
    protected override bool OnUpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
    {
        ParametricFilterParametersCollection parameters = operation.Parameters.ParametricFilters[this.Id];

        bool isTypeDefined = parameters.Type.IsDefined();
        ParametricFilterType type;

        if (!isTypeDefined)
        {
            type = this.Type.EditableState;
            this.Type.RequestSynchronize(type);
        }
        else
        {
            type = parameters.Type;
        }

        double frequency = parameters.Frequency;
        double gain = parameters.Gain;
        double q = parameters.Q;
        double slope = parameters.Slope;
        bool parametricEnable = isTypeDefined ? parameters.IsEnabled : false;

        this.SetRemoteFilterState(type, frequency, gain, q, slope, parametricEnable);

        // Locking is read from the report's locking table at this filter's Id slot.
        this.Locking.UpdateRemoteState(operation.Parameters.Locking.ParametricFilters[this.Id]); // update remote state of locking info

        // Always returns true; every report is treated as handled.
        return true;
    }

    /// <summary>
    /// Uses the same inputs as ComputeCoefficients; Enable and Id are left out, so two filters with
    /// identical shaping share a key.
    /// </summary>
    public override CacheKey GetCacheKey() => new CacheKey(FiltersDefinition.DSP4, this.Type.EditableState, this.Frequency.EditableState, this.Gain.EditableState, this.Q.EditableState, this.Slope.EditableState);

    public override BaseStatus GetStatus(StatusOperation operation)
    {
        StatusOperation statusOperation = operation;
        BaseStatus status = base.GetStatus(statusOperation);

        // Type is stored as a short. SetStatus relies on this when it unboxes the value as short
        // before converting it back.
        status.Registry[nameof(this.Type)] = (short)this.Type.EditableState;
        status.Registry[nameof(this.Frequency)] = this.Frequency.EditableState;
        status.Registry[nameof(this.Gain)] = this.Gain.EditableState;
        status.Registry[nameof(this.Q)] = this.Q.EditableState;
        status.Registry[nameof(this.Slope)] = this.Slope.EditableState;
        status.Registry[nameof(this.Enable)] = this.Enable.EditableState;

        return status;
    }

    /// <summary>
    /// A byte array under "buf" takes precedence over the individual registry entries. If "buf"
    /// exists but is not a byte array, nothing beyond the base status is applied.
    /// </summary>
    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        base.SetStatus(status, operation);

        if (status.Registry.TryGetValue("buf", out object buf))
        {
            if (buf is byte[] bytes)
            {

                using (FastSerialization.SerializationReader reader = new FastSerialization.SerializationReader(bytes))
                {
                    // The first byte selects the layout.
                    var version = reader.ReadByte();
                    bool enable;
                    ParametricFilterType type;
                    double frequency, gain, q, slope;
                    // Layout 1: enable, then frequency, gain, Q and slope as doubles, then type as
                    // a 16-bit value.
                    if (version == 1)
                    {
                        enable = reader.ReadBoolean();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        type = (ParametricFilterType)reader.ReadInt16();
                    }
                    else if (version == 2)
                    {
                        type = (ParametricFilterType)reader.ReadInt16();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        enable = reader.ReadBoolean();
                    }
                    else
                    {
                        enable = reader.ReadBoolean();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), reader.ReadString());
                    }
                    // All values are applied together, and only after the whole buffer has been
                    // read.
                    SetFilterState(type, frequency, gain, q, slope, enable);
                }
            }
        }
        else
        {
            // The direct casts require the exact boxed types written by GetStatus: bool, double,
            // and short for Type. Any other boxed type throws an invalid cast.
            var enable = (bool)status.Registry[nameof(this.Enable)];
            var frequency = (double)status.Registry[nameof(this.Frequency)];
            var gain = (double)status.Registry[nameof(this.Gain)];
            var q = (double)status.Registry[nameof(this.Q)];
            var slope = (double)status.Registry[nameof(this.Slope)];
            var type = (ParametricFilterType)(short)status.Registry[nameof(this.Type)];

            this.SetFilterState(type, frequency, gain, q, slope, enable);
        }
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public override void Reset()
    {
        if (this.Frequency != null && this.Frequency.StateDetails != null)
        {
            this.Frequency.EditableState = this.Frequency.StateDetails.Default;
        }
        if (this.Q != null && this.Q.StateDetails != null)
        {
            this.Q.EditableState = this.Q.StateDetails.Default;
        }
        if (this.Slope != null && this.Slope.StateDetails != null)
        {
            this.Slope.EditableState = this.Slope.StateDetails.Default;
        }
        if (this.Gain != null && this.Gain.StateDetails != null)
        {
            this.Gain.EditableState = this.Gain.StateDetails.Default;
        }
        if (this.Enable != null && this.Enable.StateDetails != null)
        {
            this.Enable.EditableState = this.Enable.StateDetails.Default;
        }
        if (this.Type != null && this.Type.StateDetails != null)
        {
            this.Type.EditableState = this.Type.StateDetails.Default;
        }
    }
    #endregion
}
