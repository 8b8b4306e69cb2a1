/*
 * Models one crossover filter (its Kind is fixed at construction) inside an ADAU-based output
 * equalizer, with alignment, frequency, slope and enable values each held in a command-backed
 * component. When one of these values changes, its callback builds a UI parameter command and a
 * DSP parameter command from all current values and sends them together through the channel's
 * module. The IsNotInitializing check is passed alongside each callback. Up to four filter-section
 * index slots are derived from the slope and sent with every command, dropping unused slots. The
 * class also computes coefficients for the frequency response and saves or restores its state
 * through a status registry, including older byte-buffer layouts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using static DalroVio.Entities.Components.Base.RemoteableComponent;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Audio.Common.Equalizers.PointGenerators;

namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer;

/// <summary>
/// Crossover filter whose components only exist after InitializeComponents runs, so most members
/// assume Layer.Equalizer is an AdauBasedOutputEqualizer.
/// </summary>
public sealed class CrossoverFilter : AdauBasedOutputEqualizerFilter, ICrossoverFilter
{
    /// <summary>
    /// Backing field for IsAvailable; it starts false until Initialize sets it.
    /// </summary>
    private bool m_IsAvailable;
    public int Id { get; set; }
    public CrossoverFilterKind Kind { get; private set; }
    public WithCommand<CrossoverFilterAlignment> Alignment { get; private set; }
    public WithCommand<double> Slope { get; private set; }
    public WithCommand<double> Frequency { get; private set; }
    /// <summary>
    /// Holds four slots once SetFiltersIndexesStatus has run. -1 marks an unused slot, -2 a needed
    /// slot that has no index yet, -3 a needed slot while the filter is disabled, and any
    /// non-negative value is kept as an assigned index.
    /// </summary>
    public SimpleObservableCollection<RemoteableComponent<int>> FiltersIndexes { get; private set; }

    public bool IsAvailable
    {
        get { return m_IsAvailable; }
        set
        {
            // Returning early on an unchanged value means no property change is raised for it.
            if (value == m_IsAvailable)
                return;

            bool oldValue = m_IsAvailable;
            m_IsAvailable = value;

            // Making the filter unavailable forces Enable off in both its editable and remote
            // state; making it available again does not turn Enable back on.
            if (!m_IsAvailable)
            {
                Enable.EditableState = false;
                Enable.UpdateRemoteState(false);
            }

            OnPropertyChanged(nameof(IsAvailable), oldValue, m_IsAvailable);
        }
    }

    public WithCommand<bool> Enable { get; private set; }

    /// <summary>
    /// Only the kind and an empty index collection are set here; the value components are created
    /// later, in InitializeComponents.
    /// </summary>
    internal CrossoverFilter(CrossoverFilterKind kind)
    {
        Kind = kind;
        FiltersIndexes = new SimpleObservableCollection<RemoteableComponent<int>>();
    }

    public void SetFiltersIndexesStatus(double? slope = null, bool? enable = null)
    {
        // Null arguments fall back to the current editable Slope and Enable values, so the call
        // with no arguments re-derives the slots from the present state.
        slope = slope != null ? slope : Slope.EditableState;
        enable = enable != null ? enable : Enable.EditableState;

        // Each section covers up to 12 of slope: slope 24 gives Ceiling(2)=2 sections, 30 gives
        // Ceiling(2.5)=3, 48 gives 4, and 60 gives 5, which throws below.
        int numberSectionsNeeded = (int)Math.Ceiling(slope.Value / 12);

        if (numberSectionsNeeded > 4)
            throw new Exception(
                $"Crossover needs {numberSectionsNeeded} filters, more than maximum allowed (4), check the values: slope={slope.Value}, slope factor=12");

        for (int indexFilter = 0; indexFilter < 4; indexFilter++)
        {
            // On the first call the collection is filled up to four entries, each starting at -1;
            // later calls reuse the same entries.
            if (FiltersIndexes.Count < 4)
                FiltersIndexes.Add(new RemoteableFilterIndex(this,
                    ((AdauBasedOutputEqualizer)Layer.Equalizer).GetStateDetails<DiscreteStateDetails>(CrossoverFilterIndexStateDescriptor
                        .Instance))
                {
                    EditableState = -1
                });

            var index = FiltersIndexes[indexFilter].EditableState;

            // Needed slots become -3 when disabled, or -2 when enabled but still negative;
            // existing non-negative indexes survive. Slots beyond the needed count are reset to
            // -1.
            if (indexFilter < numberSectionsNeeded)
            {
                if (!enable.Value)
                    index = -3;
                else if (index < 0)
                    index = -2;
            }
            else
                index = -1;

            // Example: slope 24 and enabled with all slots at -1 gives [-2,-2,-1,-1]; the same
            // slope while disabled gives [-3,-3,-1,-1].
            FiltersIndexes[indexFilter].EditableState = index;
        }
    }

    private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

    /// <summary>
    /// Yields the base components first, then Alignment, Enable, Frequency, Slope, and finally
    /// every index slot.
    /// </summary>
    protected override IEnumerable<IComponent> GetComponents()
    {
        foreach (IComponent component in GetBaseComponents())
            yield return component;

        yield return Alignment;
        yield return Enable;
        yield return Frequency;
        yield return Slope;

        foreach (var index in FiltersIndexes)
            yield return index;
    }

    public override bool IsEnabled
    {
        // Before Enable exists the getter reports true and the setter does nothing.
        get { return Enable?.EditableState ?? true; }
        set
        {
            if (Enable != null)
                Enable.EditableState = value;
        }
    }

    /// <summary>
    /// Availability is set after base initialization, and a missing equalizer is then rejected with
    /// an exception.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        IsAvailable = true;

        if (Layer.Equalizer == null)
            throw new InvalidOperationException("A crossover filter can only be defined inside a AdauBasedOutputEqualizer");
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        
        // Enable has to be created first, because the Alignment, Frequency and Slope callbacks
        // below read Enable.EditableState.
        Enable = CreateEnableComponent();

        var equalizer = (AdauBasedOutputEqualizer)Layer.Equalizer;

        // Changing the alignment sends commands only while the filter is enabled. The channel
        // identifier is the channel index plus one, and every other value is read from the current
        // editable states.
        Alignment = new WithCommand<CrossoverFilterAlignment>(this, equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance), 
            value =>
            {
                if (Enable.EditableState)
                {
                    var module = equalizer.Channel.Module;
                    var moduleIndex = equalizer.Channel.Module.Index;
                    var channelIdentifier = (ChannelIdentifier)(equalizer.Channel.Index + 1);
                    var enable = Enable.EditableState;
                    var type = Kind;
                    var alignment = value;
                    var frequency = Frequency.EditableState;
                    var gain = Slope.EditableState;
                    // A Kind whose numeric value is zero selects UI area 0; any other Kind selects
                    // area 1.
                    var uiStartIndex = equalizer.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.XOver, equalizer.Channel.Index, Kind != 0 ? 1 : 0, true);
                    // Slots at -1 are left out of the array, while -2 and -3 entries are sent.
                    var indexes = FiltersIndexes.GetEditableStatesArray().Where(x => x != -1).ToArray();

                    module.InvokeUiDspSetCommands(new SetXOverUiParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, uiStartIndex, indexes), new SetXOverDspParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, equalizer.Channel.Module.DefinitionTableInfo, indexes), false);
                }
            }, IsNotInitializing, nameof(Alignment));

        // Follows the same pattern as Alignment, with the new frequency value substituted.
        Frequency = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverFrequencyStateDescriptor.Instance), value =>
        {
            if (Enable.EditableState)
            {
                var module = equalizer.Channel.Module;
                var moduleIndex = equalizer.Channel.Module.Index;
                var channelIdentifier = (ChannelIdentifier)(equalizer.Channel.Index + 1);
                var enable = Enable.EditableState;
                var type = Kind;
                var alignment = Alignment.EditableState;
                var frequency = value;
                var gain = Slope.EditableState;
                var uiStartIndex = equalizer.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.XOver, equalizer.Channel.Index, Kind != 0 ? 1 : 0, true);
                var indexes = FiltersIndexes.GetEditableStatesArray().Where(x => x != -1).ToArray();

                module.InvokeUiDspSetCommands(new SetXOverUiParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, uiStartIndex, indexes), new SetXOverDspParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, equalizer.Channel.Module.DefinitionTableInfo, indexes), false);
            }
        }, IsNotInitializing, nameof(Frequency));

        // Follows the same pattern; the slope value goes into the commands' gain position. The
        // index slots are not re-derived here.
        Slope = new WithCommand<double>(this, equalizer.GetStateDetails<NumericalChangeableStateDetails>(CrossoverSlopeStateDescriptor.Instance), value => {
            if (Enable.EditableState)
            {
                var module = equalizer.Channel.Module;
                var moduleIndex = equalizer.Channel.Module.Index;
                var channelIdentifier = (ChannelIdentifier)(equalizer.Channel.Index + 1);
                var enable = Enable.EditableState;
                var type = Kind;
                var alignment = Alignment.EditableState;
                var frequency = Frequency.EditableState;
                var gain = value;
                var uiStartIndex = equalizer.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.XOver, equalizer.Channel.Index, Kind != 0 ? 1 : 0, true);
                var indexes = FiltersIndexes.GetEditableStatesArray().Where(x => x != -1).ToArray();

                module.InvokeUiDspSetCommands(new SetXOverUiParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, uiStartIndex, indexes), new SetXOverDspParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency, gain, equalizer.Channel.Module.DefinitionTableInfo, indexes), false);
            }
        }, IsNotInitializing, nameof(Slope));

        // Runs once Slope and Enable exist, because it reads their editable states to build the
        // initial slots.
        SetFiltersIndexesStatus();
        var generator = (EditableFilterFrequencyResponseGenerator) FrequencyResponseGenerator;
        // A disabled filter makes the response generator produce flat samples.
        generator.UseFlatSamples = !Enable.EditableState;

        // Alignment changes are routed to OnAlignmentEditableStateChanged with the old and new
        // values, which may swap the slope limits.
        Alignment.ExecuteOnEditableStateChanged((s, e) =>
        {
            var args = (PropertyChangedEventArgs<CrossoverFilterAlignment>)e;
            OnAlignmentEditableStateChanged(args.OldValue, args.NewValue);
        });

        // Toggling Enable keeps the flat-sample setting in step and raises IsEnabled, because
        // IsEnabled is derived from Enable.
        Enable.ExecuteOnEditableStateChanged((s, e) =>
        {
            var args = (PropertyChangedEventArgs<bool>)e;
            generator.UseFlatSamples = !args.NewValue;
            OnPropertyChanged(nameof(IsEnabled));
        });

        // Frequency or Slope changes trigger InvalidateOnParameterChanged.
        Frequency.PropertyChanged += InvalidateOnParameterChanged;
        Slope.PropertyChanged += InvalidateOnParameterChanged;
        Enable.PropertyChanged += OnEnablePropertyChanged;
    }

    /// <summary>
    /// Reacts only to changes of Enable's EditableState, and only when the equalizer's parent is a
    /// channel that has a module; that module is then asked to re-evaluate channel linkability.
    /// </summary>
    private void OnEnablePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == $"{nameof(IEditableComponent<bool>.EditableState)}")
        {
            if (Layer.Equalizer.Parent is AdauBasedChannel {Module: { }} channel)
                channel.Module.SignalEvaluateChannelsLinkableState();
        }
    }

    /// <summary>
    /// Returns false when there is no equalizer. Because of the == false comparison, a missing
    /// channel, module or device also gives false.
    /// </summary>
    private bool IsNotInitializing()
    {
        AdauBasedOutputEqualizer equalizer = (AdauBasedOutputEqualizer)Layer?.Equalizer;
        if (equalizer == null)
            return false;

        return equalizer.Channel?.Module?.Device?.IsInitializing == false;
    }

    /// <summary>
    /// Unlike the other three callbacks, this one does not check Enable first, so turning the
    /// filter off still sends commands carrying enable false.
    /// </summary>
    protected override WithCommand<bool> CreateEnableComponent()
    {
        AdauBasedOutputEqualizer equalizer = (AdauBasedOutputEqualizer)Layer.Equalizer;

        return new WithCommand<bool>(
            this,
            ((IProvideStateDetails) Layer.Equalizer).GetStateDetails<BooleanStateDetails>(CrossoverEnableStateDescriptor
                .Instance),
            value =>
            {
                AdauBasedModule module = equalizer.Channel.Module;
                int moduleIndex = equalizer.Channel.Module.Index;
                var channelIdentifier = (ChannelIdentifier)(equalizer.Channel.Index + 1);
                bool enable = value;
                CrossoverFilterKind type = Kind;
                CrossoverFilterAlignment alignment = Alignment.EditableState;
                double frequency = Frequency.EditableState;
                double slope = Slope.EditableState;
                var uiStartIndex = equalizer.Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.XOver,
                    equalizer.Channel.Index, Kind != 0 ? 1 : 0, true);

                int[] indexes = FiltersIndexes.GetEditableStatesArray().Where(x => x != -1).ToArray();

                module.InvokeUiDspSetCommands(
                    new SetXOverUiParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment, frequency,
                        slope, uiStartIndex, indexes),
                    new SetXOverDspParameters((uint) moduleIndex, channelIdentifier, enable, type, alignment,
                        frequency, slope, equalizer.Channel.Module.DefinitionTableInfo, indexes), false);
            },
            IsNotInitializing,
            nameof(Enable)
        );
    }

    /// <summary>
    /// Copies the four value components' editable states to their remote states; the index slots
    /// are not realigned here.
    /// </summary>
    protected override void OnRealignRemoteStateFromEditableState()
    {
        Enable.UpdateRemoteState(Enable.EditableState);
        Alignment.UpdateRemoteState(Alignment.EditableState);
        Slope.UpdateRemoteState(Slope.EditableState);
        Frequency.UpdateRemoteState(Frequency.EditableState);
    }

    /// <summary>
    /// Example: a Kind with value 0 yields 1, and value 1 yields 0.
    /// </summary>
    internal int _GetId()
    {
        return 1 - (int)Kind;
    }

    /// <summary>
    /// After the link goes down, the remote state of all four value components is invalidated.
    /// </summary>
    protected override void OnLinkDown()
    {
        Alignment.InvalidateRemoteState();
        Enable.InvalidateRemoteState();
        Frequency.InvalidateRemoteState();
        Slope.InvalidateRemoteState();
    }

    /// <summary>
    /// Coefficients depend only on alignment, kind, frequency and slope, which matches the inputs
    /// of GetCacheKey.
    /// </summary>
    protected override IFilterCoefficients ComputeCoefficients()
    {
        return Crossover.GetCoefficients(Alignment.EditableState, Kind, Frequency.EditableState,
            Slope.EditableState);
    }

    /// <summary>
    /// Filters with equal alignment, kind, frequency and slope produce equal keys.
    /// </summary>
    public override CacheKey GetCacheKey()
    {
        return new CacheKey(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);
    }

    protected override string GetContainerName() => $"{Kind.GetDescription()} crossover filter";

    protected override string GetContainerDescription() => $"The {Kind.GetDescription().ToLower()} crossover filter";

    /// <summary>
    /// Alignment is stored as a short, and the index slots are stored as an int array that includes
    /// -1 entries.
    /// </summary>
    public override BaseStatus GetStatus(StatusOperation operation)
    {
        var status = base.GetStatus(operation);
        status.Registry[nameof(IsAvailable)] = IsAvailable;
        // Stored as a short because both SetStatus paths unbox this value as a short.
        status.Registry[nameof(Alignment)] = (short)Alignment.EditableState;
        status.Registry[nameof(Frequency)] = Frequency.EditableState;
        status.Registry[nameof(Slope)] = Slope.EditableState;
        status.Registry[nameof(Enable)] = Enable.EditableState;
        status.Registry.Add(nameof(FiltersIndexes), FiltersIndexes.GetEditableStatesArray());

        return status;
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        // IsAvailable is applied only when it is present and is a bool.
        if (status.Registry.TryGetValue(nameof(IsAvailable), out var isAvailable) && isAvailable is bool)
            IsAvailable = (bool)isAvailable;

        // A "buf" entry takes priority over the individual registry keys. Its first byte selects
        // how the rest of the buffer is read.
        if (status.Registry.TryGetValue("buf", out var buffer))
        {
            if (buffer is byte[] oldStatus)
            {
                using (var br = new SerializationReader(oldStatus))
                {
                    var version = br.ReadByte();

                    CrossoverFilterAlignment alignment;
                    double frequency;
                    double slope;
                    bool enable;
                    int[] indexes;

                    switch (version)
                    {
                        // Version 1 carries every value, including the index array, inside the
                        // buffer.
                        case 0x01:
                            alignment = (CrossoverFilterAlignment)br.ReadInt16();
                            frequency = br.ReadDouble();
                            slope = br.ReadDouble();
                            enable = br.ReadBoolean();
                            indexes = br.ReadInt32Array();
                            break;
                        // Version 2 reads the values from the buffer but takes the indexes from
                        // the registry's FiltersIndexes entry.
                        case 0x02:
                            alignment = (CrossoverFilterAlignment)br.ReadInt16();
                            frequency = br.ReadDouble();
                            slope = br.ReadDouble();
                            enable = br.ReadBoolean();
                            indexes = (int[])status.Registry["FiltersIndexes"];
                            break;
                        // Any other version byte uses a different field order and reads the
                        // indexes as a list.
                        default:
                            enable = br.ReadBoolean();
                            frequency = br.ReadDouble();
                            indexes = br.ReadList<int>().ToArray();
                            alignment = (CrossoverFilterAlignment)br.ReadInt16();
                            slope = br.ReadDouble();
                            break;
                    }

                    SetFilterState(alignment, frequency,slope, enable, indexes);
                }
            }
        }
        else
        {
            // Without a buffer, all five keys must be present with exactly these boxed types;
            // otherwise the lookups or casts throw.
            var alignment = (CrossoverFilterAlignment) (short)status.Registry[nameof(Alignment)];
            var frequency = (double) status.Registry[nameof(Frequency)];
            var indexes = (int[]) status.Registry["FiltersIndexes"];
            var slope = (double) status.Registry[nameof(Slope)];
            var enable = (bool) status.Registry[nameof(Enable)];

            SetFilterState(alignment, frequency, slope, enable, indexes);
        }
    }

    /// <summary>
    /// Selecting Linkwitz-Riley switches Slope to its own limits, and leaving it restores the
    /// general slope limits. A change between two other alignments leaves the limits unchanged.
    /// </summary>
    private void OnAlignmentEditableStateChanged(CrossoverFilterAlignment oldValue, CrossoverFilterAlignment newValue)
    {
        if (newValue == CrossoverFilterAlignment.Linkwitz_Riley)
            Slope.UpdateStateDetails(((IProvideStateDetails)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(
                CrossoverLinkwitzRileySlopeStateDescriptor.Instance));
        else if (oldValue == CrossoverFilterAlignment.Linkwitz_Riley)
            Slope.UpdateStateDetails(((IProvideStateDetails)Layer.Equalizer).GetStateDetails<NumericalChangeableStateDetails>(
                CrossoverSlopeStateDescriptor.Instance));

        if (Layer.Equalizer.Parent is AdauBasedChannel adauBasedChannel)
        {
            var adauBased = adauBasedChannel.Module.Device;

            // Slope is re-checked against its new limits only when the device is neither
            // initializing nor realigning.
            if (!adauBased.IsInitializing && !adauBased.IsRealigning)
                Slope.ReEvaluateEditableState();
        }

        // Coefficients are invalidated on every alignment change.
        InvalidateCoefficients();
    }

    /// <summary>
    /// Applies a restored state. The supplied indexes must not outnumber the existing slots, or the
    /// copy runs past the end of the collection.
    /// </summary>
    private void SetFilterState(CrossoverFilterAlignment alignment, double frequency, double slope, bool enable, IEnumerable<int> indexes)
    {
        // Every slot is cleared to -1 first, so slots the input does not cover end up unused.
        foreach(var filterIndex in FiltersIndexes)
            filterIndex.EditableState = -1;

        int i = 0;
        foreach (var index in indexes)
            FiltersIndexes[i++].EditableState = index;

        Slope.EditableState = slope;
        Alignment.EditableState = alignment;
        Frequency.EditableState = frequency;
        Enable.EditableState = enable;

        // After the values are applied, ReEvaluateEditableStates re-checks Frequency.
        ReEvaluateEditableStates();
    }

    private void ReEvaluateEditableStates()
    {
        Frequency.ReEvaluateEditableState();
    }

    /// <summary>
    /// Yields one DSP command while the filter is enabled and nothing while it is disabled; no UI
    /// command is produced for realignment.
    /// </summary>
    public IEnumerable<Command> _GetRealignSubCommands()
    {
        if (Enable.EditableState)
        {
            AdauBasedChannel channel = ((AdauBasedOutputEqualizer)Layer.Equalizer).Channel;
            yield return new SetXOverDspParameters((uint) channel.Module.Index, (ChannelIdentifier) (byte) (channel.Index + 1), Enable.EditableState,
                Kind, Alignment.EditableState, Frequency.EditableState, Slope.EditableState,
                ((AdauBasedChannel) Layer.Equalizer.Parent).Module.DefinitionTableInfo,
                FiltersIndexes.GetEditableStatesArray().Where(x => x != -1).ToArray());
        }
    }

    /// <summary>
    /// The getter reports paused if any of the four components is paused; the setter applies the
    /// same value to all of them.
    /// </summary>
    public bool IsPaused
    {
        get
        {
            var paused = false;
            paused |= Frequency.IsPaused;
            paused |= Alignment.IsPaused;
            paused |= Slope.IsPaused;
            paused |= Enable.IsPaused;
            paused |= Frequency.IsPaused;

            return paused;
        }

        set
        {
            Frequency.IsPaused = value;
            Alignment.IsPaused = value;
            Slope.IsPaused = value;
            Frequency.IsPaused = value;
            Enable.IsPaused = value;
        }
    }

    /// <summary>
    /// Each value component returns to its default only when it and its state details exist; the
    /// index slots are left as they are.
    /// </summary>
    public override void Reset()
    {
        if (Alignment != null && Alignment.StateDetails != null)
            Alignment.EditableState = Alignment.StateDetails.Default;

        if (Enable != null && Enable.StateDetails != null)
            Enable.EditableState = Enable.StateDetails.Default;

        if (Frequency != null && Frequency.StateDetails != null)
            Frequency.EditableState = Frequency.StateDetails.Default;

        if (Slope != null && Slope.StateDetails != null)
            Slope.EditableState = Slope.StateDetails.Default;
    }

    /// <summary>
    /// Explicit interface members expose the command-backed components through their
    /// editable-component interfaces.
    /// </summary>
    IEditableComponent<CrossoverFilterAlignment> ICrossoverFilter.Alignment { get { return Alignment; } }
    IEditableComponent<bool> IEqualizerFilter.Enable { get { return Enable; } }
    IEditableComponent<double> IEqualizerFilter.Frequency { get { return Frequency; } }
    IEditableComponent<double> IEqualizerFilter.Slope { get { return Slope; } }
}
