/*
 * Defines the shared model for the DC Rider series: fixed names, capability values and firmware
 * settings, plus lookups that answer from this class's static tables before asking the base model.
 * Derived models pass a version and a user version; the user version feeds the display names and
 * the version feeds UniqueId. The CRC read command is built on first access from the channel
 * counts and then cached. Entities are created as DCRiderEntity, and firmware updates go through
 * the HTTP handler.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.DCRider;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Restrictions;
using DalroVio.Network;
using DalroVio.SpeakerPreset;
using DalroVio.Audio.Models.Flexa.DCRider.Models;
using DalroVio.Audio.Common.Equalizers.Filters;
using System.Linq;
using DalroVio.FirmwareUpdate.Handlers;

namespace DalroVio.Audio.Models.Flexa.DCRider.Models
{
    public abstract class DCRiderBasedModel : FlexaBasedModel, ICanChangeSpeakerLayout, ISupportToneGeneration,
        ISupportAdvancedMatrix, ISupportSpeakerNote,
        ISupportLowLoadProtectionAlarm, ILimitedOutEqFilters, IUseCrcForUpdates, IEntityModel, IProvideUniqueId,
        IPollForMeters, ISupportUserBlock, ILimitedAnalogSources,
        IUseSplitRedundantPortMode, IOnlyHaveLiveNetInfo, IDoNotSupportAmplifierSettings, IHaveBasicSourceSelection,
        ISupportPrivomexQuickIp
    {
        /// <summary>
        /// Used only by Name and ShortName; UniqueId uses the base m_Version instead.
        /// </summary>
        private readonly string m_userVersion;

        /// <summary>
        /// Null until CrcCommand is first read, then holds the command for every later read.
        /// </summary>
        private ReadCrcCommand m_readCrcCommand;

        public override string Category => "DC Rider Series";

        public override string Description => "A DC Rider series model";

        public override IDeviceFamily DeviceFamily => new DCRiderModelFamily();

        public override string Name => $"DC Rider {m_userVersion}";

        public override string ShortName => $"DCR{m_userVersion}";

        /// <summary>
        /// Uses m_Version rather than m_userVersion, so two models sharing a user version still get
        /// distinct ids when their versions differ.
        /// </summary>
        public override string UniqueId => $"DCR{m_Version}";

        public int AnalogAvailableSources => 0;

        public int OutputEqParametricFiltersCount => 5;

        public bool OutputEqSupportsCustomFir => false;

        public bool OutputEqSupportsHPF => true;

        public bool OutputEqSupportsLPF => true;

        public TimeSpan FastMetersPollFrequency => TimeSpan.FromMilliseconds(100);

        public TimeSpan SlowMetersPollFrequency => TimeSpan.FromMilliseconds(1000);

        /// <summary>
        /// Builds the list as six fixed ids, then two per input channel, then three per output
        /// channel. For example, 8 inputs and 16 outputs give 6 + 16 + 48 = 70 ids. The channel
        /// counts are read only on the first access, because the result is cached.
        /// </summary>
        public ReadCrcCommand CrcCommand
        {
            get
            {
                if (m_readCrcCommand != null)
                    return m_readCrcCommand;
                var amplifierCrcIds = new List<string>
                {
                    "flexa.name",
                    "flexa.general.standby",
                    "crc.flexa.amplifierinputref",
                    "flexa.inputmatrix.advancedmodeenable",
                    "flexa.internalrouting.configuration",
                    "crc.flexa.locking"
                };
                // Ids for each input channel are added in channel order, sources before matrix.
                for (var inputChannelIndex = 0; inputChannelIndex < NumberOfInputChannels; inputChannelIndex++)
                {
                    amplifierCrcIds.Add($"crc.flexa.sources.{inputChannelIndex}");
                    amplifierCrcIds.Add($"crc.flexa.matrix.{inputChannelIndex}");
                }
                // Ids for each output channel are added in channel order: speakerlayout, user,
                // ways.
                for (var i = 0; i < NumberOfOutputChannels; i++)
                {
                    amplifierCrcIds.Add($"crc.flexa.speakerlayout.{i}");
                    amplifierCrcIds.Add($"crc.flexa.user.{i}");
                    amplifierCrcIds.Add($"crc.flexa.ways.{i}");
                }

                m_readCrcCommand = new ReadCrcCommand(amplifierCrcIds.ToArray());

                return m_readCrcCommand;
            }
        }

        /// <summary>
        /// Virtual, so a derived model can change how often CRCs are refreshed.
        /// </summary>
        public virtual TimeSpan CrcUpdateFrequency => TimeSpan.FromMilliseconds(1000);

        #region Firmware Update

        public override string FirmwareModelFamilyCode => string.Empty;

        public override string FirmwareModelIdentifier => "DCR";

        public override double ImpedanceHizThreshold => 400.0;

        public override bool IsFirmwareFileEncrypt => false;

        public override bool IsScpUpload => false;

        public override int MinimumRebootOfflineTime => 15000;

        protected override string MinimumSupportedFwVersion => "1.0.0.0";

        public override int NumberOfNetworkPorts => 2; // DCRider only have 2 ports

        #endregion Firmware Update

        public override string SnapshotModel => string.Empty;

        public override SpeakerPresetFeatures SupportedSpkPresetFeatures => SpeakerPresetFeatures.DCRider;

        public override bool WaitOthersUploadsToFinalizeFw => false;

        protected DCRiderBasedModel(string version, string userVersion)
            : base(version)
        {
            m_userVersion = userVersion;
        }

        /// <summary>
        /// The nullable id is handed straight to DCRiderEntity.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id) =>
            new DCRiderEntity(this, id);

        /// <summary>
        /// Compares exact types, so only BlockBase itself is refused; types derived from it are
        /// still accepted.
        /// </summary>
        protected override bool IsStateDetailsTypeSupported(Type type)
        {
            return type != typeof(BlockBase);
        }

        /// <summary>
        /// Looks first in the per-type override table, then by id within it, and falls back to the
        /// base lookup when either key is missing. Nothing in this class adds overrides, so as
        /// initialised every call reaches the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType,
            out IStateDetails details)
        {
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var register))
            {
                if (register.TryGetValue(stateDetailsId, out details))
                {
                    return true;
                }
            }
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The local register is tried first; the base is asked only when it has no entry.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }

        /// <summary>
        /// Returns false for every group, including null.
        /// </summary>
        public override bool CanBeGroupedBy(IGroup group)
        {
            return false;
        }

        /// <summary>
        /// Builds the preset-default entity from FlexaInclusiveModel's instance rather than from
        /// this model, with a new Guid on each call.
        /// </summary>
        public override Flexa CreateEntityForSpeakerPresetDefault()
        {
            var baseRiderModel = FlexaInclusiveModel.GetModelIstance();
            return new DCRiderEntity(baseRiderModel, Guid.NewGuid(), 8, 16);
        }

        public override IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new DCRiderHttpFirmwareUpdateHandler(entity);
        }

        public override Type GetCreateEntityType() => typeof(DCRiderEntity);

        /// <summary>
        /// Reports mains present for every operation, without reading it.
        /// </summary>
        public override bool GetMainsPresenceStatus(ReadingsSlowOperation operation) => true;

        /// <summary>
        /// Uses ordinal prefix checks. Paths outside Live are refused. Extra paths pass only under
        /// InputProcess, and only when groupsAllowed is set. Generals paths pass only for Gpi, Gpo,
        /// Standby or Ecomode. Any other Live path passes. For example,
        /// "/Device/Audio/Presets/Live/Generals/Standby" is true,
        /// "/Device/Audio/Presets/Live/Generals/Name" is false, and
        /// "/Device/Audio/Presets/Live/Extra/InputProcess/0" is true only when groupsAllowed is
        /// true.
        /// </summary>
        public override bool IsValidPathForSnapshot(string ampliPath, bool groupsAllowed)
        {
            if (!ampliPath.StartsWith("/Device/Audio/Presets/Live/", StringComparison.Ordinal))
                return false;

            if (ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/", StringComparison.Ordinal))
                return groupsAllowed && ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/InputProcess/", StringComparison.Ordinal);

            // Prefix matching means names that merely start with Gpi, Gpo, Standby or Ecomode also
            // pass.
            return !ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/", StringComparison.Ordinal) ||
                   (ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Gpi", StringComparison.Ordinal) ||
                    ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Gpo", StringComparison.Ordinal) ||
                    ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Standby", StringComparison.Ordinal) ||
                    ampliPath.StartsWith("/Device/Audio/Presets/Live/Generals/Ecomode", StringComparison.Ordinal));
        }

        /// <summary>
        /// The local restriction table takes priority; the base is consulted only for ids missing
        /// from it.
        /// </summary>
        public override bool TryGetBlockRestrictions(string restrictionId, out IList<Restriction> restrictions)
            => m_blocksRestrictions.TryGetValue(restrictionId, out restrictions) || base.TryGetBlockRestrictions(restrictionId, out restrictions);

        #region Crc trigger methods

        /// <summary>
        /// Matches the last fixed id placed in the CrcCommand list.
        /// </summary>
        public bool IsLockingCrc(string crcId) => crcId == "crc.flexa.locking";

        #endregion Crc trigger methods

        #region Definitions

        /// <summary>
        /// Each entry holds a single predicate that ignores its argument: the
        /// NetoutConfigIpModeDhcp predicate always returns true, and the other three always return
        /// false.
        /// </summary>
        private static readonly Dictionary<string, IList<Restriction>> m_blocksRestrictions =
            new Dictionary<string, IList<Restriction>>
            {
                {
                    Restrictions.NetinConfigIpModeDhcp,
                    new List<Restriction>
                    {
                        new PredicateRestriction(x => false)
                    }
                },
                {
                    Restrictions.NetoutConfigIpModeDhcp,
                    new List<Restriction>
                    {
                        new PredicateRestriction(x => true)
                    }
                },
                {
                    Restrictions.ScpOutConfigRedundantPortIp,
                    new List<Restriction>
                    {
                        new PredicateRestriction(c => false)
                    }
                },
                {
                    Restrictions.ScpInConfigRedundantPortIp,
                    new List<Restriction>
                    {
                        new PredicateRestriction(c => false)
                    }
                }
            };

        /// <summary>
        /// Empty and never filled in this class, so the override step in TryExtractStateDetails
        /// never matches.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister =
            new Dictionary<Type, Dictionary<Enum, IStateDetails>>
            {/*Empty*/};

        /// <summary>
        /// Starts empty, so lookups fall through to the base until entries exist.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        #endregion Definitions
    }
}
