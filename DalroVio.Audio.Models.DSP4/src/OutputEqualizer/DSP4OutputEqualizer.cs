/*
 * Models the output equalizer of one DSP4 channel and keeps a per-channel library of custom FIR
 * wrappers. It builds gain, delay, phase-reverse and filters-definition components. Each component
 * sends its own command through the parent amplifier when its editable value changes, and the
 * lockable ones also send when their locking changes. Link-down, realign, preset populate/import
 * and the Update* methods handle the equalizer's own components first and then pass the same work
 * to its single layer. GetChannelSetAuxCommand reads a saved system status registry and packs the
 * filter, limiter, equalizer and FIR data into one aggregated command for the UserAux preset.
 */
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Mathematics;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;
namespace DalroVio.Audio.Models.DSP4.OutputEqualizer;

/// <summary>
/// The FIR library is a plain list owned by this instance. It is saved by GetStatus and rebuilt by
/// SetStatus, and it is never sent to the device from here.
/// </summary>
public sealed class DSP4OutputEqualizer : Equalizer, IProvideCustomFirLibrary
{
    private const bool RESET_DEADLINE = false;
    /// <summary>
    /// Delay argument passed with every InvokeCommand issued by this class, for value and locking
    /// changes alike.
    /// </summary>
    private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);
    /// <summary>
    /// Kept free of equal entries by AddCustomFIRWrapperToLibrary, and cleared and rebuilt on each
    /// SetStatus call.
    /// </summary>
    private readonly List<CustomFIRWrapper> m_CustomFIRWrappers;
    /// <summary>
    /// Assigned only in InitializeComponents, so it is null before that runs, like PhaseReverse.
    /// </summary>
    private RemoteableComponent.WithCommand<FiltersDefinition> m_FiltersDefinition;

    protected override string GetEqualizerName() => "Output Eq";

    /// <summary>
    ///     Gets the channel owning this model
    /// </summary>
    public new DSP4Channel Channel => (DSP4Channel)GetParent();

    [Obsolete("FiltersDefinition is not used anymore")]
    public new RemoteableComponent<FiltersDefinition> FiltersDefinition => m_FiltersDefinition;

    /// <summary>
    /// Its value command also carries the channel's current Mute editable state, so polarity and
    /// mute always travel together in one SetMuteAndPolarity command.
    /// </summary>
    public new LockableRemoteableComponent.WithCommand<bool> PhaseReverse { get; private set; }

    /// <summary>
    ///     Gets the first layer of the equalizer
    /// </summary>
    public new DSP4OutputEqualizerLayer Layer => (DSP4OutputEqualizerLayer)base.Layers.First();

    /// <summary>
    /// The equalizer starts readable. OnFilterLockingPropertyChanged later toggles readability from
    /// the filters' locking.
    /// </summary>
    internal DSP4OutputEqualizer()
    {
        base.IsReadable = true;
        m_CustomFIRWrappers = new List<CustomFIRWrapper>();
    }

    private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

    /// <summary>
    ///     Gets all the components associated with this entity
    /// </summary>
    protected new IEnumerable<IComponent> GetComponents()
    {
        // Yields the base components first, then the two components created here. It must be
        // enumerated after InitializeComponents, otherwise those two entries are null.
        foreach (var component in GetBaseComponents())
        {
            yield return component;
        }

        yield return m_FiltersDefinition;
        yield return PhaseReverse;
    }

    /// <summary>
    /// Prefixes "Output" to whatever container name the base equalizer produces.
    /// </summary>
    protected override string GetContainerName() => "Output" + base.GetContainerName();

    protected override void Initialize()
    {
        base.Initialize();

        // Any other parent is rejected because Channel, the channel identifiers in every command
        // and the locking switches all cast or read the parent as a DSP4Channel.
        if (((IComponentContainer)this).Parent is not DSP4Channel)
        {
            throw new InvalidOperationException("The DSP4OutputEqualizer must be contained inside a DSP4Channel");
        }
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        // Captured once, so the locking delegates choose the per-channel locking field by the
        // index at creation time. The value delegates re-read Channel.Index each time they run.
        var index = Channel.Index;

        m_FiltersDefinition = new RemoteableComponent.WithCommand<FiltersDefinition>(this,
            GetStateDetails<EnumerableStateDetails<FiltersDefinition>>(FiltersDefinitionStateDescriptor.Instance),
            delegate (FiltersDefinition value)
            {
                // The channel index is narrowed to a byte to form the DSPChannelIdentifier, so
                // only indices 0 to 255 map unchanged.
                GetParentAmplifier().InvokeCommand(new SetFiltersDefinition((DSPChannelIdentifier)(byte)Channel.Index, value), m_InvokeDelay);
            });

        // Synchronisation on an editable-state change is gated by the amplifier's
        // IsNotInitializing predicate instead of a fixed flag.
        m_FiltersDefinition.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

        // The first argument ties this component to the amplifier's output-eq lock code, shared
        // with the gain and delay components below.
        PhaseReverse = new LockableRemoteableComponent.WithCommand<bool>(
            GetParentAmplifier().OutputEqLockCode,
            this,
            GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance),
            delegate /* Set Value */ (bool value)
            {
                // Polarity is always written to preset User1. The channel's mute editable state is
                // read at send time, so the command pairs the new polarity with whatever mute is
                // currently being edited.
                GetParentAmplifier().InvokeCommand(
                    new SetMuteAndPolarity(
                        PresetNumberEnum.User1,
                        (DSPChannelIdentifier)(byte)Channel.Index,
                        Channel.Mute.EditableState,
                        value),
                    m_InvokeDelay);
            },
            delegate /* Set Locking */ (LockingType value)
            {
                // Reads the amplifier's current output-eq locking set, changes only this channel's
                // phase-reverse entry and sends the whole set back. For example, index 2 writes
                // Channel3PhaseReverse. An index outside 0 to 3 changes nothing, but the unchanged
                // set is still sent.
                var parameters = GetParentAmplifier().GetOutputEqParameters();

                switch (index)
                {
                    case 0:
                        parameters.Channel1PhaseReverse = value;
                        break;
                    case 1:
                        parameters.Channel2PhaseReverse = value;
                        break;
                    case 2:
                        parameters.Channel3PhaseReverse = value;
                        break;
                    case 3:
                        parameters.Channel4PhaseReverse = value;
                        break;
                }

                GetParentAmplifier().InvokeCommand(new SetOutputEqLocking(parameters, PresetNumberEnum.User1), m_InvokeDelay);
            });

        PhaseReverse.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        PhaseReverse.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);

        // When the phase-reverse contribution is applied to the plotted response, each
        // editable-state change replaces the phase generator's modifier function, so the phase
        // curve follows the new polarity.
        PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
        {
            if (IsPhaseReverseContributeApplied)
            {
                ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = this.CreatePhaseModifierFunction();
            }
        });

        // Registered after all handlers are attached, so both components are complete when they
        // join the container.
        AddComponent(m_FiltersDefinition);
        AddComponent(PhaseReverse);
    }

    /// <summary>
    ///     Returns a reference to the parent amplifier
    /// </summary>
    /// <returns></returns>
    public DSP4 GetParentAmplifier() => this.Parent<DSP4>();

    /// <summary>
    /// Used as the synchronisation predicate for every component created in this class.
    /// </summary>
    private bool IsNotInitializing() => GetParentAmplifier().IsNotInitializing();

    #region Gain

    /// <summary>
    /// Builds the gain component that the base equalizer exposes as Gain. The casts elsewhere in
    /// this class rely on it being a lockable remoteable component.
    /// </summary>
    protected override IEditableComponent<double> CreateGainComponent()
    {
        var index = Channel.Index;
        var gain = new LockableRemoteableComponent.WithCommand<double>(
            GetParentAmplifier().OutputEqLockCode,
            this,
            GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerGainStateDescriptor.Instance),
            delegate /* Set Value */ (double value)
            {
                // Gain is edited in dB but sent to preset User1 as a linear factor through
                // ConversionHelper.DbToLinear.
                GetParentAmplifier().InvokeCommand(new SetChannelGain(PresetNumberEnum.User1, (DSPChannelIdentifier)(byte)Channel.Index, ConversionHelper.DbToLinear(value)), m_InvokeDelay);
            },
            delegate /* Set Locking */ (LockingType value)
            {
                // Same read-modify-send pattern as phase reverse: for example, index 0 updates
                // Channel1Gain and the whole locking set is sent for User1.
                var parameters = GetParentAmplifier().GetOutputEqParameters();

                switch (index)
                {
                    case 0:
                        parameters.Channel1Gain = value;
                        break;
                    case 1:
                        parameters.Channel2Gain = value;
                        break;
                    case 2:
                        parameters.Channel3Gain = value;
                        break;
                    case 3:
                        parameters.Channel4Gain = value;
                        break;
                }

                GetParentAmplifier().InvokeCommand(new SetOutputEqLocking(parameters, PresetNumberEnum.User1), m_InvokeDelay);
            },
            name: "gain");

        // Both the value and the locking synchronisation use the same initialization gate.
        gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        gain.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
        return gain;
    }

    #endregion Gain

    #region Delay

    /// <summary>
    /// Builds the delay component that the base equalizer exposes as Delay. It follows the same
    /// pattern as gain.
    /// </summary>
    protected override IEditableComponent<double> CreateDelayComponent()
    {
        var index = Channel.Index;
        var delay = new LockableRemoteableComponent.WithCommand<double>(
            GetParentAmplifier().OutputEqLockCode,
            this,
            GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerDelayStateDescriptor.Instance),
            delegate /* Set Value */ (double value)
            {
                // Unlike gain, the delay value is sent as edited, with no unit conversion and no
                // preset number.
                GetParentAmplifier().InvokeCommand(new SetDelay((DSPChannelIdentifier)(byte)Channel.Index, value), m_InvokeDelay);
            },
            delegate /* Set Locking */ (LockingType value)
            {
                // For example, index 3 writes Channel4Delay. Any other index outside 0 to 3 sends
                // the locking set unchanged.
                var parameters = GetParentAmplifier().GetOutputEqParameters();

                switch (index)
                {
                    case 0:
                        parameters.Channel1Delay = value;
                        break;
                    case 1:
                        parameters.Channel2Delay = value;
                        break;
                    case 2:
                        parameters.Channel3Delay = value;
                        break;
                    case 3:
                        parameters.Channel4Delay = value;
                        break;
                }

                GetParentAmplifier().InvokeCommand(new SetOutputEqLocking(parameters, PresetNumberEnum.User1), m_InvokeDelay);
            },
            name: "delay");

        delay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        delay.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
        return delay;
    }

    #endregion Delay

    /// <summary>
    /// Adds exactly one layer. The Layer property reads Layers.First(), so this must be the first
    /// layer added.
    /// </summary>
    protected override void InitializeChildren()
    {
        base.InitializeChildren();

        var layer = new DSP4OutputEqualizerLayer();
        base.Add(layer);

        // Every filter in the layer is cast to DSP4OutputEqualizerFilter, and its locking changes
        // drive IsReadable through the handler below.
        foreach (var filter in layer.Filters)
        {
            ((DSP4OutputEqualizerFilter)filter).Locking.PropertyChanged += OnFilterLockingPropertyChanged;
        }
    }

    /// <summary>
    ///     Event raised when a filter changes its locking
    /// </summary>
    private void OnFilterLockingPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Reacts only to EditableState changes. The cast assumes the event carries the generic
        // LockingType arguments, and it throws otherwise.
        if (e.PropertyName.Equals("EditableState"))
        {
            var args = ((DalroVio.ComponentModel.PropertyChangedEventArgs<LockingType>)e);

            // While readable, the equalizer becomes unreadable only if every filter in the first
            // layer is Password-locked; any other filter returns early. While unreadable, it
            // becomes readable once the changed filter's new locking is not Password. For example,
            // with three filters already on Password, switching the fourth to Password makes
            // IsReadable false, and setting any one back to None makes it true.
            if (base.IsReadable)
            {
                var filters = base.Layers.ElementAt(0).Filters;
                foreach (var filter in filters)
                {
                    if (((DSP4OutputEqualizerFilter)filter).Locking.EditableState != LockingType.Password)
                    {
                        return;
                    }
                }

                base.IsReadable = false;
            }
            else
            {
                base.IsReadable = args.NewValue != LockingType.Password;
            }
        }
    }

    /// <summary>
    ///     Invalidates the remote state of its child components
    /// </summary>
    public void _OnLinkDown()
    {
        ((LockableRemoteableComponent<ushort, double>)Delay).InvalidateRemoteState();
        ((LockableRemoteableComponent<ushort, double>)Gain).InvalidateRemoteState();
        // Gain and delay are reached through casts because the base exposes them as editable
        // components. The equalizer's own components are invalidated first, then the layer.
        m_FiltersDefinition.InvalidateRemoteState();
        PhaseReverse.InvalidateRemoteState();
        Layer._OnLinkDown();
    }

    /// <summary>
    ///     Forces the realignment of its child components
    /// </summary>
    public void _RealignRemoteStateFromEditableState()
    {
        // Copies every editable value into the remote state, then every editable locking into the
        // remote locking, and finally realigns the layer. FiltersDefinition has a state but no
        // locking.
        var gain2 = (LockableRemoteableComponent.WithCommand<double>)Gain;
        gain2.UpdateRemoteState(gain2.EditableState);

        var delay2 = (LockableRemoteableComponent.WithCommand<double>)Delay;
        delay2.UpdateRemoteState(delay2.EditableState);

        m_FiltersDefinition.UpdateRemoteState(m_FiltersDefinition.EditableState);
        PhaseReverse.UpdateRemoteState(PhaseReverse.EditableState);

        gain2.UpdateRemoteLocking(gain2.EditableLocking);
        delay2.UpdateRemoteLocking(delay2.EditableLocking);
        PhaseReverse.UpdateRemoteLocking(PhaseReverse.EditableLocking);
        Layer._RealignRemoteStateFromEditableState();
    }

    /// <summary>
    ///     Notifies its child entities to populate a set of data
    /// </summary>
    /// <param name="collection">The data provider</param>
    internal void _PopulatePresetParameters(ChannelParametersCollection collection)
    {
        // Writes the editable values, not the remote ones, so unsent edits are included in the
        // preset.
        collection.Delay = Delay.EditableState;
        collection.Gain = Gain.EditableState;
        // Converts between the two FiltersDefinition enum types by numeric value, so their members
        // must keep matching values.
        collection.FiltersDefinition = (DalroVio.Audio.Common.KDSP.FiltersDefinition)m_FiltersDefinition.EditableState;
        collection.IsPhaseReversed = PhaseReverse.EditableState;

        collection.Locking.Delay = ((LockableRemoteableComponent<ushort, double>)Delay).EditableLocking;
        collection.Locking.Gain = ((LockableRemoteableComponent<ushort, double>)Gain).EditableLocking;
        collection.Locking.IsPhaseReversed = PhaseReverse.EditableLocking;

        Layer._PopulatePresetParameters(collection);
    }

    /// <summary>
    ///     Notifies its child entities to populate a set of locking data
    /// </summary>
    /// <param name="collection">The data provider</param>
    internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
    {
        // Fills only the locking fields, a subset of what _PopulatePresetParameters writes, and
        // then passes the collection to the layer.
        collection.Delay = ((LockableRemoteableComponent<ushort, double>)Delay).EditableLocking;
        collection.Gain = ((LockableRemoteableComponent<ushort, double>)Gain).EditableLocking;
        collection.IsPhaseReversed = PhaseReverse.EditableLocking;

        Layer._PopulateLockingParameters(collection);
    }

    /// <summary>
    /// State details always come from the parent amplifier's model, so the equalizer must already
    /// be attached under a DSP4 before InitializeComponents asks for them.
    /// </summary>
    public override T GetStateDetails<T>(StateDescriptor descriptor) => ((IComponentAwareEntityModel)GetParentAmplifier().Model).GetStateDetails<T>(descriptor);

    // IProvideCustomFirLibrary  -->

    /// <summary>
    ///     Return a readonly object containing the library of custom FIR filters, if any
    /// </summary>
    /// <returns> A readonly object containing the library of custom FIR filters, if any </returns>
    public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary() => m_CustomFIRWrappers.AsReadOnly();

    /// <summary>
    ///     Adds a new CustomFIRWrapper in the library
    /// </summary>
    /// <param name="wrapper"> The wrapper to add </param>
    public bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
    {
        // Contains uses the wrapper's equality. Adding the same or an equal wrapper again returns
        // false and leaves the list unchanged.
        if (!m_CustomFIRWrappers.Contains(wrapper))
        {
            m_CustomFIRWrappers.Add(wrapper);
            return true;
        }
        return false;
    }

    /// <summary>
    ///     Removes a CustomFIRWrapper from the library
    /// </summary>
    /// <param name="wrapper"> The wrapper to remove </param>
    public bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper) => m_CustomFIRWrappers.Remove(wrapper);

    /// <summary>
    ///     Clears the library of CustomFIRWrappers
    /// </summary>
    public void ClearCustomFIRWrapperLibrary() => m_CustomFIRWrappers.Clear();

    // <-- IProvideCustomFirLibrary

    /// <summary>
    ///     Generates a <see cref="DalroVio.Entities.BaseStatus" /> object representing the current
    ///     entity status
    /// </summary>
    public override DalroVio.Entities.BaseStatus GetStatus(StatusOperation operation)
    {
        // The base status is built first, and the FIR library and device family are added to its
        // registry.
        var resultEntity = base.GetStatus(operation);

        // Add, unlike the indexer used on the next entry, throws if the base status already holds
        // a DeviceFamilyId key.
        resultEntity.Registry.Add("DeviceFamilyId", Channel.Module.Amplifier.Model.DeviceFamily.ID);
        // Stored as an array of wrapper statuses, which is the first of the two forms SetStatus
        // accepts.
        resultEntity.Registry["CustomFIRWrappers"] = m_CustomFIRWrappers
            .Select(x => x.GetStatus(0))
            .ToArray();

        return resultEntity;
    }

    /// <summary>
    ///     Updates this entity using a status object
    /// </summary>
    /// <param name="status"> A status object </param>
    public override void SetStatus(DalroVio.Entities.BaseStatus status, StatusOperation operation)
    {
        base.SetStatus(status, operation);

        // Cleared before reading, so a status without a CustomFIRWrappers entry, or with an
        // unrecognised value, leaves the library empty.
        m_CustomFIRWrappers.Clear();

        if (status.Registry.TryGetValue("CustomFIRWrappers", out var v))
        {
            // Accepts either an enumerable of status objects, as GetStatus writes, or a non-empty
            // serialized byte buffer.
            if (v is IEnumerable<DalroVio.Entities.BaseStatus> array)
            {
                foreach (var item in array)
                {
                    var wrapper = new CustomFIRWrapper(item);
                    AddCustomFIRWrapperToLibrary(wrapper);
                }
            }
            else if (v is byte[] buf && buf.Length > 0)
            {
                // Buffer layout: Int32 version, where only 0 is read, then an Int32 count. Each
                // entry has an Int32 type. Type 0 holds a name, taps, two colours of four bytes
                // each, a reference file and a reference index. Type 1 adds a UInt32 sampling rate
                // after the name. Any read error is swallowed, and wrappers added before the error
                // are kept.
                try
                {
                    using var reader = new SerializationReader(buf);

                    // version 0
                    if (reader.ReadInt32() == 0)
                    {
                        var numCustomFIRWrappers = reader.ReadInt32();

                        if (numCustomFIRWrappers > 0)
                        {
                            for (var i = 0; i < numCustomFIRWrappers; i++)
                            {
                                var type = reader.ReadInt32();

                                // Entries of any type other than 0 or 1 add nothing.
                                if (type == 0)
                                {
                                    // read file name array
                                    var filenameFir = reader.ReadString();

                                    var taps = reader.ReadDoubleArray();

                                    // Arguments are evaluated left to right, so the four bytes are
                                    // consumed in FromArgb's parameter order.
                                    var primaryColor = Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                    var secondaryColor = Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());

                                    // Type 0 entries store no sampling rate, so the default
                                    // SamplingRate is used. The initializer reads ReferenceFile
                                    // and then ReferenceFilterIndex after both colours, which
                                    // matches the buffer order.
                                    var wrapper = new CustomFIRWrapper(filenameFir, default(SamplingRate), taps)
                                    {
                                        PrimaryColor = primaryColor,
                                        SecondaryColor = secondaryColor,

                                        // custom FIR data
                                        ReferenceFile = reader.ReadString(),
                                        ReferenceFilterIndex = reader.ReadInt32()
                                    };

                                    AddCustomFIRWrapperToLibrary(wrapper);
                                }
                                else if (type == 1)
                                {
                                    // read file name array
                                    var filenameFir = reader.ReadString();

                                    // The stored UInt32 is cast straight to the enum, so an
                                    // unknown value passes through unchecked.
                                    var filterSamplingRate = (DalroVio.Audio.Common.Filters.Enums.SamplingRate)reader.ReadUInt32();

                                    var taps = reader.ReadDoubleArray();

                                    var primaryColor = Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                    var secondaryColor = Graphics.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());

                                    var wrapper = new CustomFIRWrapper(filenameFir, filterSamplingRate, taps)
                                    {
                                        PrimaryColor = primaryColor,
                                        SecondaryColor = secondaryColor,

                                        // custom FIR data
                                        ReferenceFile = reader.ReadString(),
                                        ReferenceFilterIndex = reader.ReadInt32()
                                    };

                                    AddCustomFIRWrapperToLibrary(wrapper);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                { }
            }
        }
    }

    /// <summary>
    ///     Imports a set of parameters from a parameters collection
    /// </summary>
    /// <param name="collection">A provider of parameters</param>
    public void ImportParameters(ChannelParametersCollection collection)
    {
        // Applies values first, then locking, then the layer, which mirrors the order
        // _PopulatePresetParameters writes them.
        var gain2 = (LockableRemoteableComponent.WithCommand<double>)Gain;
        var delay2 = (LockableRemoteableComponent.WithCommand<double>)Delay;

        gain2.EditableState = collection.Gain;
        delay2.EditableState = collection.Delay;
        // Numeric-value conversion back from the KDSP FiltersDefinition enum.
        m_FiltersDefinition.EditableState = (FiltersDefinition)collection.FiltersDefinition;
        PhaseReverse.EditableState = collection.IsPhaseReversed;

        ((LockableRemoteableComponent<ushort, double>)Gain).EditableLocking = collection.Locking.Gain;
        ((LockableRemoteableComponent<ushort, double>)Delay).EditableLocking = collection.Locking.Delay;
        PhaseReverse.EditableLocking = collection.Locking.IsPhaseReversed;

        Layer.ImportParameters(collection);
    }

    /// <summary>
    /// Reports the edited polarity, not the last value confirmed by the device.
    /// </summary>
    protected override bool GetPhaseReverseStatus() => PhaseReverse.EditableState;

    internal void UpdateCrossOverFilters(UpdateCrossoverFilter op)
    {
        // Xover1 selects the first crossover, and any other value updates the second. Only remote
        // states are written, so device-reported values are recorded without sending commands.
        if (op.XOverFilter == XOverFilterEnum.Xover1)
        {
            Layer.XOver1.Alignment.UpdateRemoteState(op.Type);
            Layer.XOver1.Enable.UpdateRemoteState(op.IsEnabled);
            Layer.XOver1.Frequency.UpdateRemoteState(op.Frequency);
            Layer.XOver1.Slope.UpdateRemoteState(op.Slope);
        }
        else
        {
            Layer.XOver2.Alignment.UpdateRemoteState(op.Type);
            Layer.XOver2.Enable.UpdateRemoteState(op.IsEnabled);
            Layer.XOver2.Frequency.UpdateRemoteState(op.Frequency);
            Layer.XOver2.Slope.UpdateRemoteState(op.Slope);
        }
    }

    public bool UpdateParametricFilters(UpdateParametricFilter op)
    {
        // Each array in op is indexed in the same order as Layer.ParametricFilters and must hold
        // at least as many entries as there are filters, or indexing throws. The method always
        // returns true once it completes.
        var index = 0;

        foreach (var item in Layer.ParametricFilters)
        {
            item.Type.UpdateRemoteState(op.Type[index]);
            item.Enable.UpdateRemoteState(op.IsEnabled[index]);
            item.Frequency.UpdateRemoteState(op.Frequency[index]);
            item.Gain.UpdateRemoteState(op.Gain[index]);
            item.Q.UpdateRemoteState(op.Q[index]);
            item.Slope.UpdateRemoteState(op.Slope[index]);

            ++index;
        }

        return true;
    }

    internal void UpdateCustomFilterParameters(UpdateCustomFilterParameters op)
    {
        // The custom FIR filter's parameters and taps are updated by the layer's CustomFIR, not by
        // the equalizer.
        Layer.CustomFIR._UpdateCustomFilterParameters(op);
    }

    internal void UpdateCustomFilterTapsPortion(UpdateCustomFilterTapsPortion op)
    {
        Layer.CustomFIR._UpdateCustomFilterTapsPortion(op);
    }

    /// <summary>
    /// Builds four commands for the UserAux preset, in this order: filters (parametric then
    /// crossovers), limiters (peak then power), equalizer (this equalizer's data then damping), and
    /// the output FIR commands.
    /// </summary>
    public DalroVio.Entities.Command GetChannelSetAuxCommand(AudioSystemStatusEntity status, string modelId)
    {
        try
        {
            var cmds = new List<DalroVio.Entities.Command>();

            var filtersData = new List<byte>();
            filtersData.AddRange(Layer.GetParametricFiltersData(status, Channel.Index, Channel.Module.Index, modelId));
            filtersData.AddRange(Layer.GetCrossoversData(status, Channel.Index, Channel.Module.Index, modelId));

            // All byte blocks are concatenated in the order shown, so the device receives the
            // parametric data immediately followed by the crossover data.
            cmds.Add(new SetOutputFilters(PresetNumberEnum.UserAux,
                                            (DSPChannelIdentifier)(byte)Channel.Index,
                                          filtersData.ToArray()));

            var limiterData = new List<byte>();
            limiterData.AddRange(Channel.PeakLimiter.GetAuxPresetData(status, modelId));
            limiterData.AddRange(Channel.PowerLimiter.GetAuxPresetData(status, modelId));

            cmds.Add(new SetLimiter(PresetNumberEnum.UserAux,
                                    (DSPChannelIdentifier)(byte)Channel.Index,
                                    limiterData.ToArray()));

            var eqData = new List<byte>();
            eqData.AddRange(this.GetEqualizerData(status, modelId));
            eqData.AddRange(Channel.DampingController.GetAuxPresetData(status, modelId));

            cmds.Add(new SetOutputEqualizer(PresetNumberEnum.UserAux,
                                          (DSPChannelIdentifier)(byte)Channel.Index,
                                            eqData.ToArray()));

            cmds.Add(GetOutputFIRCommand(status, modelId));

            // Wrapped as one AggregatedCommand so the caller gets a single command for the
            // channel.
            var cmd = new AggregatedCommand(cmds.ToArray());

            return cmd;
        }
        catch (Exception e)
        {
            // Any exception from the helpers propagates to the caller.
            throw e;
        }
    }

    /// <summary>
    /// Returns an empty array for a null status. Otherwise it returns 16 bytes: gain as a linear
    /// float, output attenuation as a linear float, delay as a float, one mute/phase byte and three
    /// zero bytes.
    /// </summary>
    private IEnumerable<byte> GetEqualizerData(AudioSystemStatusEntity status, string modelId)
    {
        try
        {
            var outputEqData = new List<byte>();

            if (status != null)
            {
                Dictionary<string, object> registry, registry_output_eq;

                try
                {
                    // Looks first for DSP4-suffixed child ids, for example "Channel1Module0DSP4"
                    // for channel 1 of module 0. If either is missing, it retries with the modelId
                    // suffix, and First throws if that also fails.
                    registry = status.ChildrenStatus.First(c => c.Id.Equals($"Channel{Channel.Index}Module{Channel.Module.Index}DSP4")).Registry;

                    registry_output_eq = status.ChildrenStatus.First(c => c.Id.Equals($"OutputEqualizerChannel{Channel.Index}Module{Channel.Module.Index}DSP4")).Registry;
                }
                catch
                {
                    registry = status.ChildrenStatus.First(c => c.Id.Equals($"Channel{Channel.Index}Module{Channel.Module.Index}{modelId}")).Registry;

                    registry_output_eq = status.ChildrenStatus.First(c => c.Id.Equals($"OutputEqualizerChannel{Channel.Index}Module{Channel.Module.Index}{modelId}")).Registry;
                }

                var key = string.Format("OutputEqualizer_Outputequalizergain");

                // Registry values are unboxed with (double). A value stored as any other boxed
                // type makes the cast throw.
                if (registry_output_eq.TryGetValue(key, out var val))
                {
                    // Gain is stored in dB and sent as a linear single-precision float.
                    // BitConverter writes it in the platform's byte order.
                    var f = (float)ConversionHelper.DbToLinear(Convert.ToSingle((double)val));

                    outputEqData.AddRange(BitConverter.GetBytes(f));
                }
                else
                {
                    throw new Exception($"TryGetValue {key} failed");
                }

                key = $"Channel{Channel.Index}_OutputAttenuation";

                // Unlike gain, delay, mute and phase, a missing attenuation is not an error. It
                // defaults to 0 dB, which is converted like any other dB value.
                if (!registry.TryGetValue(key, out val))
                {
                    val = 0.0;
                }

                var outputAtt = ConversionHelper.DbToLinear(Convert.ToSingle((double)val));

                outputEqData.AddRange(BitConverter.GetBytes((float)outputAtt));

                key = string.Format("OutputEqualizer_Outputequalizerdelay");

                if (registry_output_eq.TryGetValue(key, out val))
                {
                    // Delay is copied as a float without conversion, matching the value command in
                    // CreateDelayComponent.
                    var f = Convert.ToSingle((double)val);

                    outputEqData.AddRange(BitConverter.GetBytes(f));
                }
                else
                {
                    throw new Exception($"TryGetValue {key} failed");
                }

                bool mute;

                key = $"Channel{Channel.Index}_OutputEqualizerMute";

                if (registry.TryGetValue(key, out val))
                {
                    // Mute is read from the channel registry, while phase reverse comes from the
                    // output-eq registry.
                    mute = (bool)val;
                }
                else
                {
                    throw new Exception($"TryGetValue {key} failed");
                }

                bool phaseRev;

                key = string.Format("OutputEqualizer_Phasereverse");

                if (registry_output_eq.TryGetValue(key, out val))
                {
                    phaseRev = (bool)val;
                }
                else
                {
                    throw new Exception($"TryGetValue {key} failed");
                }

                byte mutePhaseRev = new byte();

                // Bit 0 holds mute and bit 1 holds phase reverse. Both set gives 0x03, mute only
                // gives 0x01, phase only gives 0x02, and neither leaves the initial 0.
                if (mute && phaseRev)
                    mutePhaseRev = 0x03;
                else if (mute && !phaseRev)
                    mutePhaseRev = 0x01;
                else if (!mute && phaseRev)
                    mutePhaseRev = 0x02;

                outputEqData.AddRange(new byte[] { mutePhaseRev });

                // Three zero bytes pad the flag byte to four, giving 16 bytes in total.
                outputEqData.AddRange(new byte[3]);
            }

            return outputEqData.ToArray();
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Builds the FIR enable command and the taps command for the UserAux preset from the layer's
    /// status entry "id0". The DSP4 and modelId suffixes are tried in the same way as in
    /// GetEqualizerData.
    /// </summary>
    public DalroVio.Entities.Command GetOutputFIRCommand(AudioSystemStatusEntity status, string modelId)
    {
        try
        {
            var cmds = new List<DalroVio.Entities.Command>();

            Dictionary<string, object> registry_output_filters;

            try
            {
                registry_output_filters = status.ChildrenStatus.First(c => c.Id.Equals($"LayerOutputEqualizerChannel{Channel.Index}Module{Channel.Module.Index}DSP4")).Registry;
            }
            catch
            {
                registry_output_filters = status.ChildrenStatus.First(c => c.Id.Equals($"LayerOutputEqualizerChannel{Channel.Index}Module{Channel.Module.Index}{modelId}")).Registry;
            }

            // Taps

            double[] taps = new double[0];

            var num_taps = 0;

            bool enable = false;

            object val;

            var key = $"id0";

            // An "id0" status object takes precedence. Its registry must hold Taps as a double
            // array and Enable as a bool, or the casts throw.
            if (registry_output_filters.TryGetValue(key, out DalroVio.Entities.BaseStatus status_fir))
            {
                var fir_samplingrate = (uint)status_fir.Registry["SampleRate"];

                taps = (double[])status_fir.Registry["Taps"];

                enable = (bool)status_fir.Registry["Enable"];
            }
            else if (registry_output_filters.TryGetValue(key + "_buf", out val))
            {
                if (val is byte[])
                {
                    var buf = (byte[])val;

                    using (var reader = new SerializationReader(buf))
                    {
                        // A version byte comes first. Version 0 holds a bool, an Int32 count and
                        // the doubles. Version 1 inserts a UInt32 sampling rate after the bool.
                        // Any other version leaves the defaults.
                        var version = reader.ReadByte();

                        switch (version)
                        {
                            case 0:
                                {
                                    enable = reader.ReadBoolean();

                                    taps = new double[reader.ReadInt32()];

                                    for (int i = 0; i < taps.Length; ++i)
                                    {
                                        taps[i] = reader.ReadDouble();
                                    }
                                }
                                break;

                            case 1:
                                {
                                    enable = reader.ReadBoolean();

                                    var sr = (Audio.Common.Filters.Enums.SamplingRate)reader.ReadUInt32();

                                    taps = new double[reader.ReadInt32()];

                                    for (int i = 0; i < taps.Length; ++i)
                                    {
                                        taps[i] = reader.ReadDouble();
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                throw new Exception($"TryGetValue {key} failed");
            }

            num_taps = taps.Count();

            List<byte> command_data = new List<byte>();

            // BitConverter.GetBytes(bool) yields one byte, followed by three padding bytes and the
            // Int32 tap count, 8 bytes in all. For example, 512 enabled taps give 01 00 00 00
            // followed by 512 in the platform's byte order.
            command_data.AddRange(BitConverter.GetBytes(enable));

            command_data.AddRange(new byte[3]);

            command_data.AddRange(BitConverter.GetBytes(num_taps));

            cmds.Add(new SetOutputFIREnable(PresetNumberEnum.UserAux,
                                            (DSPChannelIdentifier)(byte)Channel.Index,
                                            command_data.ToArray()));

            // The taps travel in their own command after the enable command. An empty array still
            // produces both commands, with a count of 0.
            cmds.Add(new SetOutputTaps(PresetNumberEnum.UserAux,
                                       (DSPChannelIdentifier)(byte)Channel.Index,
                                       taps));

            // <-- Taps

            var cmd = new AggregatedCommand(cmds.ToArray());

            return cmd;
        }
        catch (Exception e)
        {
            throw e;
        }
    }
}
