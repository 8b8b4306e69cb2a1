/*
 * Decides which signal source a source-selector block treats as active and keeps a backup alarm in
 * step with that choice. Property-change handlers feed updateActiveSource, which checks in order:
 * a forced aux input, a manual source (optionally through a mono mix), then the source block whose
 * global index matches the selected backup. Assigning ActiveSource re-evaluates the alarm. A
 * lock-guarded registry lazily creates one clip token wrapper per source index. Disposal unhooks
 * handlers and disposes owned children, and status loading rewrites a "backupstrategy" entry into
 * "priorities.N" entries before the base class handles it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Restrictions;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa;

public partial class SourceSelector : LockableBlockBase, ISourceSelector
{
    #region Definitions

    /// <summary>
    /// Consulted by GetStateDetailsInternal before the base class. Keys are typed Enum values, so
    /// members of different enums with the same name or number stay distinct; the two
    /// AlarmThreshold keys are separate entries with different details.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
    {
        { BaseSignalInput.StateDetailsEnum.InputAttenuation, new NumericalChangeableStateDetails(-60.0, -60.0, 18.0, 0.01, 5.0, UnitMeasure.DecibelUnspecified) },
        { BaseSignalOutput.StateDetailsEnum.PresenceThreshold, new NumericalChangeableStateDetails(-60.0, -60.0, 18.0, 0.01, 5.0, UnitMeasure.DecibelUnspecified) },

        { BaseSignalOutput.StateDetailsEnum.LoudnessThresholdIndex, new NumericalStateDetails(0.0, 0.0, 100.0, 2, UnitMeasure.Ampere) },
        { BaseSignalOutput.StateDetailsEnum.FixedGain, new NumericalChangeableStateDetails(-60.0, -60.0, 18.0, 0.01, 5.0, UnitMeasure.DecibelUnspecified) },
        { BaseSignalOutput.StateDetailsEnum.LoudnessAparameter, new NumericalStateDetails(0.0, 0.0, 100.0, 2, UnitMeasure.Ampere) },

        { StateDetailsEnum.BackupStrategyEnable, new BooleanStateDetails(true) },

        { StateDetailsEnum.CarrierCheckMinValAnalog, new NumericalChangeableStateDetails(0.0, 0.0, 2.0, 0.01, 0.5, UnitMeasure.Volt) },
        { StateDetailsEnum.CarrierCheckMinValAes3, new NumericalChangeableStateDetails(0.0, 0.0, 2.0, 0.01, 0.5, UnitMeasure.Volt) },
        { StateDetailsEnum.CarrierCheckMinValNetStreamGroup0, new NumericalChangeableStateDetails(0.0, 0.0, 2.0, 0.01, 0.5, UnitMeasure.Volt) },
        { StateDetailsEnum.CarrierCheckMinValNetStreamGroup1, new NumericalChangeableStateDetails(0.0, 0.0, 2.0, 0.01, 0.5, UnitMeasure.Volt) },

        { StateDetailsEnum.HiPassFreq, new NumericalChangeableStateDetails(0.0, 0.0, 70.0, 1.0, 5.0, UnitMeasure.Hertz) },
        
        { StateDetailsEnum.SelectedBackup, new DiscreteStateDetails(0, -1, 3) },
        
        { StateDetailsEnum.ManualSource, new RangedStateDetails<int>(0, new RangedValueCoercer<int>(-1, 32)) },

        { StateDetailsEnum.DefaultPriority, new DiscreteStateDetails(0, 0, 3) },
        
        { StateDetailsEnum.CustomThresholdSignalDetectEnable, new BooleanStateDetails(false) },
        
        { SourceBlock.StateDetailsEnum.AlarmThreshold, new NumericalChangeableStateDetails(-50.0, -50.0, 15.0, 0.1, 5.0, UnitMeasure.DecibelUnspecified) },

        { Common.Components.StateDetailsEnum.AlarmThreshold, new NumericalChangeableStateDetails(0.0, -60.0, 15.0, 0.1, 5.0, UnitMeasure.Decibel) },
        { Common.Components.StateDetailsEnum.LowPassFrequency, new NumericalChangeableStateDetails(18000.0, 10.0, 24000.0, 1.0, 500.0, UnitMeasure.Hertz) }
    };

    /// <summary>
    /// Keys for this block's own entries in the state details register.
    /// </summary>
    public enum StateDetailsEnum
    {
        CarrierCheckMinValAnalog,
        CarrierCheckMinValAes3, 
        CarrierCheckMinValNetStreamGroup0,
        CarrierCheckMinValNetStreamGroup1,
        BackupStrategyEnable,
        HiPassFreq,
        SelectedBackup,
        ManualSource,
        DefaultPriority,
        CustomThresholdSignalDetectEnable,
    }

    #endregion 

    #region Constants

    public const string NEW_MONOMIX_RESTRICT_ID = "newmonomix";
    public const string NEW_SOURCESELECTION_RESTRICT_ID = "newsourceselection";
    private const int SOURCE_PRIORITY_COUNT = 4;

    #endregion

    #region Members

    /// <summary>
    /// Keyed by source global index and filled on demand by GetSourceClipTokenWrapper. Access goes
    /// through the dictionary's Lock, and DisposeComponents empties it under a write token.
    /// </summary>
    private readonly ThreadSafeDictionary<int, SourceClipTokenWrapper> m_sourceClipTokenWrapperRegistry;

    /// <summary>
    /// When true, updateActiveSource first checks whether the parent input source forces the aux
    /// input.
    /// </summary>
    private readonly bool m_supportAuxBackup;
    private ISignalSource m_activeSource;

    #endregion

    #region Properties

    IRemoteableComponent<int> ISourceSelector.ManualSource => ManualSource;

    public IRemoteableComponent<bool> BackupStrategyEnable { get; }
    public ISignalSource ActiveSource
    {
        get { return m_activeSource; }
        // The setter does nothing when the same reference is assigned, so there is no notification
        // and no alarm re-evaluation. updateActiveSource relies on this by assigning null first
        // when it needs to force a refresh.
        private set
        {
            if (m_activeSource == value)
                return;
            m_activeSource = value;
            OnPropertyChanged();
            evaluateActiveSourceAlarm();
        }
    }

    public Alarm BackupAlarm { get; internal set; }

    public RestrictedEnable CustomThresholdSignalDetectEnable { get; }
    public IRemoteableComponent<int> DefaultPriority { get; }

    /// <summary>
    /// FirstSource through FourthSource are fixed positions 0 to 3 of Sources.
    /// </summary>
    public SourceBlock FirstSource => Sources[0];

    public SourceBlock FourthSource => Sources[3];
    public IReadOnlyList<PriorityBlock> Priorities { get; }
    public IReadOnlyList<SourceBlock> Sources { get; }
    public RemoteComponent<bool> HasPilotToneAlarm { get; }

    public RemoteComponent<double> HiPassFreq { get; }

    public RestrictedRemoteableComponent.WithCommand<int> ManualSource { get; }
    public IRemoteComponent<int> SelectedBackup { get; }

    public RestrictedRemoteableComponent.WithCommand<int> ManualSourceToMonoMix { get; }

    public SourceBlock SecondSource => Sources[1];

    public SourceBlock ThirdSource => Sources[2];
    public MonoMixSignalSource MonoMixSignalSource { get; }

    public Enable NoiseGateEnable { get; }
    /// <summary>
    /// Gets the block that contains the PilotTone output of the device.
    /// </summary>
    public PilotToneGpoBlock PilotTone { get; }

    /// <summary>
    /// Gets the analog source that contains the device Aux input.
    /// </summary>
    public AnalogSignalSource AuxAnalogSource { get; }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Each handler filters on the property name, so unrelated notifications from the same
    /// component do not trigger re-selection or alarm evaluation.
    /// </summary>
    private void AuxInputForced_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IRemoteComponent.RemoteState))
            updateActiveSource();
    }

    private void BackupStrategyEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent.EditableState))
            evaluateActiveSourceAlarm();
    }

    private void DanteConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IRemoteComponent.RemoteState))
            evaluateActiveSourceAlarm();
    }

    /// <summary>
    /// A default priority change re-runs virtual meter simulation on the root device. It is ignored
    /// when the root entity is not a Flexa.
    /// </summary>
    private void DefaultPriority_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
        {
            if (RootEntity is not Flexa flexa)
                return;
            flexa.SimulateVirtualMeters(false);
        }
    }

    private void ManualSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
            updateActiveSource();
    }

    private void ManualSourceToMonoMix_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
            updateActiveSource();
    }

    /// <summary>
    /// Uses the same path as DefaultPriority_PropertyChanged, for changes to any priority block's
    /// source index.
    /// </summary>
    private void Priority_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
        {
            if (RootEntity is not Flexa flexa)
                return;
            flexa.SimulateVirtualMeters(false);
        }
    }

    private void SelectedBackup_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IRemoteComponent.RemoteState))
            updateActiveSource();
    }

    private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IEditableComponent.EditableState))
            updateActiveSource();
    }
    #endregion

    #region Implementation

    /// <summary>
    /// The alarm carries a severity only while the backup strategy is disabled; with it enabled the
    /// alarm is reset to None. The severity comes from whichever source is currently active.
    /// </summary>
    private void evaluateActiveSourceAlarm()
    {
        var severity = AlarmSeverity.None;
        if (!BackupStrategyEnable.EditableState)
            severity = ActiveSource.GetSourceAlarmSeverity();
        BackupAlarm.UpdateRemoteState(severity);
    }

    /// <summary>
    /// Each branch returns after assigning, so a higher-priority rule hides the ones after it.
    /// Every path ends in the ActiveSource setter, which re-evaluates the alarm when the value
    /// changes.
    /// </summary>
    private void updateActiveSource()
    {
        //Evaluate in order: AuxInput, ManualSource, SelectedBackup.
        if (m_supportAuxBackup)
        {
            var parentInputSource = this.ParentOrDefault<InputSource>();
            if (parentInputSource is { AuxInputForced.RemoteState: true })
            {
                ActiveSource = AuxAnalogSource;
                return;
            }
        }

        // ManualSource 0 means no manual selection. Other values are one-based, so 3 selects the
        // source with AbsoluteId 2.
        if (ManualSource is { Restricted: false, EditableState: not 0 })
        {
            var parentInputSource = this.ParentOrDefault<InputSource>();
            if (parentInputSource is not null)
            {
                var sourceAbs = ManualSource.EditableState - 1;
                // The lookup runs before the range check. If no source has the computed id,
                // manualSource is null and ActiveSource becomes null.
                var manualSource = parentInputSource.Sources.FirstOrDefault(x => x.AbsoluteId == sourceAbs);
                if (sourceAbs >= 0)
                {
                    // Mono mix applies only when ManualSourceToMonoMix is unrestricted and
                    // positive and a MonoMixSignalSource exists. It uses the same one-based
                    // encoding, so 4 pairs the manual source with AbsoluteId 3.
                    if (ManualSourceToMonoMix is { Restricted: false, EditableState: > 0 } && MonoMixSignalSource is not null)
                    {
                        var sourceMonomixAbs = ManualSourceToMonoMix.EditableState - 1;

                        var monoMixSource = parentInputSource.Sources.FirstOrDefault(x => x.AbsoluteId == sourceMonomixAbs);
                        //If the update will return false and the MonoMixSignalSource is the ActiveSource, we must set ActiveSource to null so that it is updated. 
                        if (!MonoMixSignalSource.UpdateMonoMix(manualSource, monoMixSource) && MonoMixSignalSource == ActiveSource)
                            ActiveSource = null;
                        // Whether or not the mix update succeeded, the mono mix source ends up
                        // active. The null assignment just above only makes the setter treat this
                        // as a change.
                        ActiveSource = MonoMixSignalSource;
                        return;
                    }
                }
                // Reached for a non-positive sourceAbs, or when mono mix does not apply. In both
                // cases the looked-up source, possibly null, becomes active.
                ActiveSource = manualSource;
                return;
            }
        }

        // Fallback: the selected backup's remote state is a global index. The active source is
        // whatever signal source is assigned to the matching source block, or null when no block
        // matches.
        var backupSource = Sources.FirstOrDefault(x => x.GlobalIndex == SelectedBackup.RemoteState);
        ActiveSource = backupSource?.Source.EditableState;
    }

    /// <summary>
    /// Base components are disposed first, then the aux and mono mix sources, then the clip token
    /// wrappers. After that, handlers on other entities are detached so disposed objects stop
    /// receiving notifications.
    /// </summary>
    protected override void DisposeComponents()
    {
        base.DisposeComponents();
        AuxAnalogSource?.Dispose();
        MonoMixSignalSource?.Dispose();

        using (var writeToken = m_sourceClipTokenWrapperRegistry.Lock.CreateWriteToken())
        {
            writeToken.Acquire();
            // Iterating a ToList snapshot lets entries be removed from the registry inside the
            // loop without invalidating the enumeration.
            foreach (var keyValuePair in m_sourceClipTokenWrapperRegistry.ToList())
            {
                keyValuePair.Value.Dispose();
                m_sourceClipTokenWrapperRegistry.Remove(keyValuePair.Key);
            }
        }

        // The aux-forced and Dante configuration handlers are detached only when the root is a
        // Flexa and the relevant child exists.
        if (RootEntity is Flexa flexa)
        {
            var inputSource = flexa.InputSource;
            if (inputSource != null)
                inputSource.AuxInputForced.PropertyChanged -= AuxInputForced_PropertyChanged;
            var dante = flexa.Dante;
            if (dante != null)
                dante.Configuration.PropertyChanged -= DanteConfiguration_PropertyChanged;
        }

        SelectedBackup.PropertyChanged -= SelectedBackup_PropertyChanged;
        BackupStrategyEnable.PropertyChanged -= BackupStrategyEnable_PropertyChanged;

        // Each block's handler is removed before the block is disposed.
        foreach (var source in Sources)
        {
            source.Source.PropertyChanged -= Source_PropertyChanged;
            source.Dispose();
        }

        foreach (var priority in Priorities)
        {
            priority.SourceIndex.PropertyChanged -= Priority_PropertyChanged;
            priority.Dispose();
        }
    }

    /// <summary>
    /// If the register holds an entry whose details do not implement IStateDetails&lt;T&gt;, the
    /// result is null with no fallback to the base class.
    /// </summary>
    protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
    {
        return m_stateDetailsRegister.ContainsKey(objectId)
            ? m_stateDetailsRegister[objectId] as IStateDetails<T>
            : base.GetStateDetailsInternal<T>(objectId);
    }

    /// <summary>
    /// Keeps the aux analog source's global index equal to this block's.
    /// </summary>
    protected override void GlobalIndexChanged(int oldValue, int newValue)
    {
        base.GlobalIndexChanged(oldValue, newValue);
        var auxAnalogSource = AuxAnalogSource;
        if (auxAnalogSource != null)
            auxAnalogSource.GlobalIndex = newValue;
    }

    /// <summary>
    /// Returns the cached wrapper for a known index, ignoring the delay passed in, so the first
    /// caller's eventDeactivationDelay is kept. It returns null while disposing or disposed, and
    /// when no source block has that global index.
    /// </summary>
    public SourceClipTokenWrapper GetSourceClipTokenWrapper(int sourceIndex, TimeSpan eventDeactivationDelay)
    {
        // The upgradeable read token lets the lookup and the add run as one step under the
        // registry lock, so concurrent callers for the same index end up sharing one wrapper.
        using (var readToken = m_sourceClipTokenWrapperRegistry.Lock.CreateUpgradeableReadToken())
        {
            readToken.Acquire();
            if (Disposing || Disposed)
                return null;
            if (m_sourceClipTokenWrapperRegistry.TryGetValue(sourceIndex, out var tokenWrapper))
                return tokenWrapper;
            var sourceBlock = Sources.FirstOrDefault(x => x.GlobalIndex == sourceIndex);
            if (sourceBlock != null)
            {
                tokenWrapper = new SourceClipTokenWrapper(sourceBlock.Source, eventDeactivationDelay);
                m_sourceClipTokenWrapperRegistry.Add(sourceIndex, tokenWrapper);
                return tokenWrapper;
            }
        }

        return null;
    }

    /// <summary>
    /// Converts a nested "backupstrategy" status into flat priority entries. For example, child
    /// "priority2" with "priority" = "5" becomes "priorities.2" with sourceindex 5, carrying its
    /// DeviceFamilyId across. An existing "priorities.N" entry is kept. A non-numeric priority
    /// value makes int.Parse throw.
    /// </summary>
    public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
    {
        if (status.Registry.TryGetValue<string, object, BaseStatus>("backupstrategy", out var backupStrategy))
        {
            // The legacy entry is removed before base.SetStatus runs, so the base class only sees
            // the rewritten priority entries.
            status.Registry.Remove("backupstrategy");
            var priorityEntries = backupStrategy.Registry.Where(x => x.Key.StartsWith("priority"));
            foreach (var item in priorityEntries)
            {
                var priorityIndex = item.Key.Replace("priority", "");
                var priorityStatus = (BaseStatus)item.Value;
                var newStatus = new BaseStatus();
                newStatus.Registry["DeviceFamilyId"] = priorityStatus.Registry["DeviceFamilyId"];
                newStatus.Registry["sourceindex"] = int.Parse(priorityStatus.Registry["priority"].ToString()); 
                status.Registry.AddIfNotExist("priorities." + priorityIndex, newStatus);
            }
        }
        base.SetStatus(status, operation);
    }

    #endregion

    /// <summary>
    /// These setters send commands addressed by block path plus member name and change no local
    /// state; the component values are updated through the command path.
    /// </summary>
    private void setCustomThresholdSignalDetectEnable(bool value) { InvokeCommand(new Common.Commands.SetEnable(value, $"{GetBlockPath()}.CustomThresholdSignalDetectEnable"));  }
    private void setBackupStrategyEnable(bool value) { InvokeCommand(new Common.Commands.SetEnable(value, $"{GetBlockPath()}.BackupStrategyEnable"));  }
    private void setManualSource(int value) { InvokeCommand(new Common.Commands.SetIntValue(value, $"{GetBlockPath()}.ManualSource")); }
    private void setDefaultPriority(int value) { InvokeCommand(new Common.Commands.SetIntValue(value, $"{GetBlockPath()}.DefaultPriority"));  }
    private void setNoiseGateEnable(bool value) { InvokeCommand(new Common.Commands.SetEnable(value, $"{GetBlockPath()}.NoiseGateEnable"));  }
    private void setManualSourceToMonoMix(int value) { InvokeCommand(new Common.Commands.SetIntValue(value, $"{GetBlockPath()}.ManualSourceToMonoMix"));  }
    /// <summary>
    /// A source is the selected backup when its global index equals the remote state of
    /// SelectedBackup, the same test updateActiveSource uses for its fallback.
    /// </summary>
    private bool isSelectedBackup(SourceBlock source) { return source.GlobalIndex == SelectedBackup.RemoteState; }
}
