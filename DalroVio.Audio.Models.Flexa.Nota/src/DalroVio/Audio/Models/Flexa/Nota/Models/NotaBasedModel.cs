/*
 * Describes one family of network audio device models, giving fixed capability values and the
 * device-specific behaviour that the shared base model calls into. The CRC command is built lazily
 * from the input and output channel counts on first access and then reused. State-details and
 * block-restriction lookups check this class's static tables first and fall back to the base
 * class. Universo enable and disable both write a single string into the device's project-info
 * memory area, over an active remote link when one exists and directly on the entity otherwise.
 * Snapshot path filtering and matrix and source index mapping are pure functions of their
 * arguments.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.Raw;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Restrictions;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.Nota.Models;

[SuppressMessage("ReSharper", "ClassCanBeSealed.Global")]
public abstract class
    NotaBasedModel : FlexaBasedModel.WithUniversoSupport, ICanChangeSpeakerLayout, ISupportToneGeneration, ISupportAdvancedMatrix,
    ISupportSpeakerNote,
    ISupportLowLoadProtectionAlarm, ILimitedOutEqFilters, ISupportUserEQ, ISupportUserBlock, IUseCrcForUpdates,
    IPollForMeters, IOverrideDefaultSourceSelection, ILimitedAnalogSources, ISupportUSBSources,
    IUseSplitRedundantPortMode, IOnlyHaveLiveNetInfo, ICannotStandby, IDoNotSupportAmplifierSettings, ISupportPrivomexQuickIp,
    IHaveCustomMatrixDefaults, ISupportDiagnosticPilotToneGenerator, ISupportDiagnostics, ISupportDiagnosticLoadMonitor,
    ISupportDynamicEq, ICanSupportInstSysModel
{
    /// <summary>
    /// Block restrictions keyed by restriction id; TryGetBlockRestrictions consults this table
    /// before the base class, so an entry here shadows any base entry with the same id.
    /// </summary>
    private static readonly Dictionary<string, IList<Restriction>> m_blocksRestrictions = new()
    {
        {
            "outputequalizer", new List<Restriction>() {
                new WhenModelName("arena\\-[^2]\\d+[\\s\\w]*"),
                new WhenModelName(".+[^s完全完全$]")
            }
        },
        {
            "userblock", new List<Restriction> {
                new WhenModelName("arena\\-[^2]\\d+[\\s\\w]*"),
                new WhenModelName("alina\\-[^2]\\w[\\s\\d]*")
            }
        },
    };

    /// <summary>
    /// Per-type state-details overrides, keyed by the exact Type passed as forType; a subclass or
    /// interface type does not match a base type's entry.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new();
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new();

    /// <summary>
    /// Cache for CrcCommand, filled on the first get and returned unchanged afterwards.
    /// </summary>
    private ReadCrcCommand? m_readCrcCommand;

    public virtual bool SupportInstSys { get; } = true;

    public override string Category => "Opera Series";

    public override string Description => "An Opera series model";

    public override IDeviceFamily DeviceFamily => new NotaModelFamily();

    public override string Name => $"NOTA {m_Version}";

    public override string ShortName => $"NOTA{m_Version}";

    public override string UniqueId => $"NOTA{m_Version}";

    public int AnalogAvailableSources => 0;

    public int OutputEqParametricFiltersCount => 5;

    public bool OutputEqSupportsCustomFir => false;

    public bool OutputEqSupportsHPF => true;

    public bool OutputEqSupportsLPF => true;

    public TimeSpan FastMetersPollFrequency => TimeSpan.FromMilliseconds(100);

    public TimeSpan SlowMetersPollFrequency => TimeSpan.FromMilliseconds(1000);

    public int DynamicEqFiltersCount => 3;

    public int NumberOfUSBSources => 2;

    public ReadCrcCommand CrcCommand
    {
        get
        {
            // Channel counts are read only on this first build, so a later change in
            // NumberOfInputChannels or NumberOfOutputChannels does not reach the cached command.
            if (m_readCrcCommand != null)
            {
                return m_readCrcCommand;
            }

            // Four fixed ids, then two per input and four per output; for example, 4 inputs and 4
            // outputs give 4 + 8 + 16 = 28 ids, in that order.
            List<string> crcIds =
            [
                "flexa.name",
                "flexa.inputmatrix.advancedmodeenable",
                "flexa.internalrouting.configuration",
                "crc.flexa.locking"
            ];


            for (int i = 0; i < NumberOfInputChannels; i++)
            {
                crcIds.Add($"crc.flexa.sources.{i}");
                crcIds.Add($"crc.flexa.matrix.{i}");
            }

            for (int i = 0; i < NumberOfOutputChannels; i++)
            {
                crcIds.Add($"crc.flexa.speakerlayout.{i}");
                crcIds.Add($"crc.flexa.user.{i}");
                crcIds.Add($"crc.flexa.ways.{i}");
                crcIds.Add($"crc.flexa.zone.{i}");
            }

            m_readCrcCommand = new ReadCrcCommand(crcIds.ToArray());
            return m_readCrcCommand;
        }
    }

    public virtual TimeSpan CrcUpdateFrequency => TimeSpan.FromMilliseconds(1000);

    public override string FirmwareModelFamilyCode => string.Empty;

    public override string FirmwareModelIdentifier => "NOTA";

    public override double ImpedanceHizThreshold => 400;

    public override bool IsFirmwareFileEncrypt => false;

    public override bool IsScpUpload => false;

    public override int MinimumRebootOfflineTime => 15000;
    
    protected override string MinimumSupportedFwVersion => "1.2.0.0";

    public override int NumberOfNetworkPorts => 1;

    public override string SnapshotModel => string.Empty;

    public override SpeakerPresetFeatures SupportedSpkPresetFeatures => SpeakerPresetFeatures.Nota;

    public override bool WaitOthersUploadsToFinalizeFw => false;

    protected NotaBasedModel(string version) : base(version)
    {
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new NotaEntity(this, id);
    }

    /// <summary>
    /// Every state-details type is accepted except exactly BlockBase; the check is type equality,
    /// so types derived from BlockBase still pass.
    /// </summary>
    protected override bool IsStateDetailsTypeSupported(Type type)
    {
        return type != typeof(BlockBase);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails? details)
    {
        // The model-level register takes priority; the base class is asked only when the id is
        // absent here.
        return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
               base.TryExtractStateDetails(stateDetailsId, out details);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails? details)
    {
        // Both lookups must hit: a known type without this id still falls through to the base
        // class.
        if (m_stateDetailsOverrideRegister.TryGetValue(forType, out Dictionary<Enum, IStateDetails>? stateDetails) &&
            stateDetails.TryGetValue(stateDetailsId, out details))
        {
            return true;
        }

        return base.TryExtractStateDetails(stateDetailsId, forType, out details);
    }

    public override bool CanBeGroupedBy(IGroup group) => false;

    public override Flexa CreateEntityForSpeakerPresetDefault()
    {
        return new NotaEntity(
            FlexaInclusiveModel.GetModelIstance(), Guid.NewGuid(), 8,
            16);
    }

    public override bool DisableUniverso(RemoteEntity entity, RemoteableEntity? remoteable)
    {
        // An empty string overwrites the stored site id, which is the reverse of EnableUniverso.
        WriteRawStringArea command = new(string.Empty,
            NotaMemoryMap.Map.ProjectInfoArea.ProjectInfo);

        Operation? op;
        // With an active link the command goes through the remote entity, and that call's return
        // value is not checked; success is judged from op alone.
        if (remoteable != null && remoteable.IsLinkActive)
        {
            remoteable.InvokeCommandSynchronous(command, out op);
        }
        else
        {
            // Only the direct path can return false early, when ExecuteSync itself reports
            // failure.
            if (!entity.ExecuteSync(command, out op))
            {
                return false;
            }
        }

        // Only a plain ReportAccept counts as success; an accept with warnings, any other
        // operation, or a null op gives false.
        return op is ReportAccept and not ReportAccept.WithWarnings;
    }

    public override bool EnableUniverso(RemoteEntity entity, RemoteableEntity? remoteable, Guid siteId,
        List<(string Group, string ModelName, string Name)> otherDevices)
    {
        // The "D" format writes the site GUID as 32 hex digits in hyphenated groups, with no
        // braces.
        WriteRawStringArea command = new(siteId.ToString("D"),
            NotaMemoryMap.Map.ProjectInfoArea.ProjectInfo);

        Operation? op;
        if (remoteable != null && remoteable.IsLinkActive)
        {
            // Same dispatch and result rule as DisableUniverso; only the string written differs.
            remoteable.InvokeCommandSynchronous(command, out op);
        }
        else
        {
            if (!entity.ExecuteSync(command, out op))
            {
                return false;
            }
        }

        return op is ReportAccept and not ReportAccept.WithWarnings;
    }

    public override IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
    {
        return new NotaHttpFirmwareUpdateHandler(entity);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(NotaEntity);
    }

    public override bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
    {
        return true;
    }

    public override bool HasUniversoProtocolEnabled(RemoteEntity entity)
    {
        return true;
    }

    /// <summary>
    /// Accepts only paths under the Live presets root, then narrows the Extra and Generals
    /// subtrees; all other Live paths pass.
    /// </summary>
    public override bool IsValidPathForSnapshot(string ampliPath, bool groupsAllowed)
    {
        if (!ampliPath.StartsWith("/Device/Audio/Presets/Live/", StringComparison.Ordinal))
        {
            return false;
        }

        // Under Extra, only InputProcess is allowed, and only when groupsAllowed is true; for
        // example, ".../Live/Extra/InputProcess/1" with groupsAllowed false is rejected.
        if (ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/", StringComparison.Ordinal))
        {
            return groupsAllowed && ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/InputProcess/",StringComparison.Ordinal);
        }
        
        // Under Generals, only Gpi, Gpo, Standby and Ecomode prefixes pass. Because these are
        // prefix checks, "Gpi3" or "GpoOut" also match, while "Generals/Name" is rejected.
        return !ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/", StringComparison.Ordinal) || ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Gpi",StringComparison.Ordinal) || ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Gpo",StringComparison.Ordinal) || ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Standby",StringComparison.Ordinal) || ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Ecomode",StringComparison.Ordinal);
    }

    public override bool TryGetBlockRestrictions(string restrictionId, out IList<Restriction>? restrictions)
    {
        return m_blocksRestrictions.TryGetValue(restrictionId, out restrictions) ||
               base.TryGetBlockRestrictions(restrictionId, out restrictions);
    }

    /// <summary>
    /// A node is on the default diagonal when the input equals the output or sits two above it, so
    /// (0,0), (1,1), (2,0) and (3,1) are identity nodes and (0,2) is not.
    /// </summary>
    public bool IsIdentityMatrixNode(int inputId, int outputId)
    {
        if (inputId == outputId)
        {
            return true;
        }

        if ((inputId - 2) == outputId)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps a source block and channel to a concrete source by GlobalIndex; any combination not
    /// listed, a missing group, or no source with that index gives null.
    /// </summary>
    public ISignalSource? GetSourceFromIndex(InputSource inputSource, int sourceBlockIndex, int channelIndex)
    {
        ISignalSource? source;
        switch (channelIndex)
        {
            case 0:
                // Channel 0 picks digital source 0 from block 2 and digital source 2 from block 3.
                switch (sourceBlockIndex)
                {
                    case  2 :
                        source= inputSource.SourceGroups.OfType<DigitalSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 0);
                        break;
                    case  3 :
                        source= inputSource.SourceGroups.OfType<DigitalSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 2);
                        break;
                    default:
                        source = null;
                        break;
                }
                break;
            case 1:
                // Channel 1 picks the odd digital sources: 1 from block 2 and 3 from block 3.
                switch (sourceBlockIndex)
                {
                    case  2 :
                        source= inputSource.SourceGroups.OfType<DigitalSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 1);
                        break;
                    case  3 :
                        source= inputSource.SourceGroups.OfType<DigitalSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 3);
                        break;
                    default:
                        source = null;
                        break;
                }
                break;
            case 2:
                // Channels 2 and 3 exist only in block 2 and map to USB sources 0 and 1.
                source = sourceBlockIndex == 2 ? inputSource.SourceGroups.OfType<USBSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 0) : null;
                break;
            case 3:
                source = sourceBlockIndex == 2 ? inputSource.SourceGroups.OfType<USBSourceGroup>().FirstOrDefault()?.Sources.FirstOrDefault(x => x.GlobalIndex == 1) : null;
                break;
            default:
                source = null;
                break;
        }

        return source;
    }

    public bool IsLockingCrc(string crcId)
    {
        // Ordinal equality with the fixed locking id that CrcCommand always adds, so it matches
        // that entry only.
        return crcId == "crc.flexa.locking";
    }
}
