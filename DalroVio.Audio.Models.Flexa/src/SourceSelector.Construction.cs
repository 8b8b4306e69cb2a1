using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa;

/// <summary>
/// The construction of the source selector of an input line: its four source slots and four
/// priorities, the backup strategy, the manual and mono-mix selection, the pilot-tone output, the
/// aux source of the models with aux inputs, and the handlers that keep the active source and the
/// backup alarm up to date.
/// </summary>
public partial class SourceSelector
{
    public SourceSelector(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
        : base(blockId, components, parent)
    {
        m_sourceClipTokenWrapperRegistry = new ThreadSafeDictionary<int, SourceClipTokenWrapper>();
        m_supportAuxBackup = RootEntity?.Model is ISupportAuxInputs;

        BackupStrategyEnable = Add(new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<bool>(StateDetailsEnum.BackupStrategyEnable),
            setBackupStrategyEnable, IsNotInitializing, nameof(BackupStrategyEnable)));
        BackupAlarm = Add(new Alarm(this, new StateDetails<AlarmSeverity>(AlarmSeverity.None), nameof(BackupAlarm)));
        CustomThresholdSignalDetectEnable = Add(new RestrictedEnable(this, GetStateDetails<bool>(StateDetailsEnum.CustomThresholdSignalDetectEnable),
            NEW_SOURCESELECTION_RESTRICT_ID, setCustomThresholdSignalDetectEnable, IsNotInitializing, nameof(CustomThresholdSignalDetectEnable)));
        DefaultPriority = Add(new RemoteableComponent.WithCommand<int>(this, GetStateDetails<int>(StateDetailsEnum.DefaultPriority),
            setDefaultPriority, IsNotInitializing, nameof(DefaultPriority)));
        HasPilotToneAlarm = Add(new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(HasPilotToneAlarm)));
        HiPassFreq = Add(new RemoteComponent<double>(this, GetStateDetails<double>(StateDetailsEnum.HiPassFreq), nameof(HiPassFreq)));
        ManualSource = Add(new RestrictedRemoteableComponent.WithCommand<int>(this, GetStateDetails<int>(StateDetailsEnum.ManualSource),
            setManualSource, IsNotInitializing, NEW_SOURCESELECTION_RESTRICT_ID, nameof(ManualSource)));
        ManualSourceToMonoMix = Add(new RestrictedRemoteableComponent.WithCommand<int>(this, GetStateDetails<int>(StateDetailsEnum.ManualSource),
            setManualSourceToMonoMix, IsNotInitializing, NEW_MONOMIX_RESTRICT_ID, nameof(ManualSourceToMonoMix)));
        SelectedBackup = Add(new RemoteComponent<int>(this, GetStateDetails<int>(StateDetailsEnum.SelectedBackup), nameof(SelectedBackup)));
        NoiseGateEnable = Add(new Enable(this, new StateDetails<bool>(false), setNoiseGateEnable, IsNotInitializing, nameof(NoiseGateEnable)));

        var sources = new List<SourceBlock>();
        var priorities = new List<PriorityBlock>();
        for (int i = 0; i < SOURCE_PRIORITY_COUNT; i++)
        {
            var source = new SourceBlock("sources." + i, this, NEW_SOURCESELECTION_RESTRICT_ID) { GlobalIndex = i };
            sources.Add(source);
            AddBlock(source);
            source.Source.PropertyChanged += Source_PropertyChanged;

            var priority = new PriorityBlock("priorities." + i, this) { GlobalIndex = i };
            priorities.Add(priority);
            AddBlock(priority);
            priority.SourceIndex.PropertyChanged += Priority_PropertyChanged;
        }
        Sources = sources;
        Priorities = priorities;

        MonoMixSignalSource = new MonoMixSignalSource(nameof(MonoMixSignalSource), this);
        PilotTone = new PilotToneGpoBlock(nameof(PilotTone), this);
        AddBlock(PilotTone);
        if (m_supportAuxBackup)
            AuxAnalogSource = new AnalogSignalSource(nameof(AuxAnalogSource), this) { GlobalIndex = GlobalIndex };

        SelectedBackup.PropertyChanged += SelectedBackup_PropertyChanged;
        BackupStrategyEnable.PropertyChanged += BackupStrategyEnable_PropertyChanged;
        DefaultPriority.PropertyChanged += DefaultPriority_PropertyChanged;
        ManualSource.PropertyChanged += ManualSource_PropertyChanged;
        ManualSourceToMonoMix.PropertyChanged += ManualSourceToMonoMix_PropertyChanged;

        if (RootEntity is Flexa flexa)
        {
            var inputSource = flexa.InputSource;
            if (inputSource != null)
                inputSource.AuxInputForced.PropertyChanged += AuxInputForced_PropertyChanged;
            var dante = flexa.Dante;
            if (dante != null)
                dante.Configuration.PropertyChanged += DanteConfiguration_PropertyChanged;
        }
    }

    private T Add<T>(T component) where T : IComponent
    {
        AddComponent(component);
        return component;
    }
}
