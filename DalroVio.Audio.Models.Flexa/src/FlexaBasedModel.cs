using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Restrictions;
using DalroVio.FirmwareUpdate;
using DalroVio.Network;
using DalroVio.Versioning;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Base of every Flexa amplifier model (the 4- and 8-channel series, the T and X series, DC
    /// Rider, Nota, ...). A model is identified by the version string the device reports; it
    /// creates a <see cref="FlexaRackAmplifier"/> entity, updates its firmware over HTTP and gives
    /// the limits the entity's blocks and readings use. Subclasses give names, channel counts,
    /// firmware file details and their state-detail registers.
    /// </summary>
    public abstract class FlexaBasedModel : BaseRemoteableEntityModel, IProvideStateDetails, IFirmwareUpdatableModel, IProvideRestrictions,
        DalroVio.Audio.Common.Interfaces.IProvideTemperatureThresholds
    {
        #region Fields

        /// <summary>
        /// The version string the device reports for this model (e.g. "Q4804-4804").
        /// </summary>
        protected readonly string m_Version;

        /// <summary>
        /// Shell commands sent to the device once a firmware file has been uploaded (move it to
        /// <see cref="DestinationPath"/>, schedule the reboot); the placeholders are filled by the
        /// update.
        /// </summary>
        protected string[] m_FwCommandToSend;

        #endregion

        #region Constructors

        protected FlexaBasedModel(string version)
        {
            m_Version = version;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// A Flexa model whose devices can join a Universo site.
        /// </summary>
        public abstract class WithUniversoSupport : FlexaBasedModel, DalroVio.Audio.Entities.Universo.ISupportUniversoModel
        {
            protected WithUniversoSupport(string version) : base(version)
            {
            }

            /// <summary>
            /// Unlinks the device from its Universo site (clears the project info it holds);
            /// true when the device accepted it.
            /// </summary>
            public virtual bool DisableUniverso(RemoteEntity entity, RemoteableEntity remoteable)
            {
                return Helpers.UniversoSupportHelper.DisableUniverso(entity, remoteable);
            }

            /// <summary>
            /// Links the device to the Universo site (writes the site id into its project info);
            /// true when the device accepted it.
            /// </summary>
            public virtual bool EnableUniverso(RemoteEntity entity, RemoteableEntity remoteable, Guid siteId,
                List<(string Group, string ModelName, string Name)> otherDevices)
            {
                return Helpers.UniversoSupportHelper.EnableUniverso(entity, remoteable, siteId, otherDevices);
            }

            bool DalroVio.Audio.Entities.Universo.ISupportUniversoModel.EnableUniverso(RemoteEntity entity, RemoteableEntity remoteable, Guid siteId,
                List<(string modelId, string serial, string easyswapId)> otherDevices)
            {
                return EnableUniverso(entity, remoteable, siteId, otherDevices);
            }

            /// <summary>
            /// Whether the device has its cloud gateway (Universo protocol) enabled.
            /// </summary>
            public virtual bool HasUniversoProtocolEnabled(RemoteEntity entity)
            {
                return Helpers.UniversoSupportHelper.HasUniversoProtocolEnabled(entity);
            }
        }

        #endregion

        #region Identity

        public override string Manufacturer => "Garsalin";

        /// <summary>
        /// The reported version string identifies the model.
        /// </summary>
        public override string UniqueId => m_Version;

        public string Version => m_Version;

        public override IDeviceFamily DeviceFamily => new FlexaModelFamily();

        /// <summary>
        /// The manufacturer id of the model's device family (speaker presets and snapshots carry it).
        /// </summary>
        public string ManufacturerId => DeviceFamily.ManufacturerId;

        #endregion

        #region Channels and limits

        public virtual int NumberOfInputChannels => 4;

        public virtual int NumberOfOutputChannels => 4;

        public virtual int NumberOfNetworkPorts => 1;

        public virtual int NumberOfDanteOuts => 0;

        /// <summary>
        /// The power modules the energy save of the model drives (one unless a model says more).
        /// </summary>
        public virtual int NumberOfEnergySaveModules => 1;

        /// <summary>
        /// Whether the system test mutes whole speakers (true) or single ways (false).
        /// </summary>
        public virtual bool TestSystemBySpeaker => false;

        /// <summary>
        /// The network port mode a device of this model starts in; models with split ports override it.
        /// </summary>
        public virtual string GetDefaultPortMode() => "Switched";

        /// <summary>
        /// Impedance (ohm) above which a load counts as high-impedance (open).
        /// </summary>
        public virtual double ImpedanceHizThreshold => 400d;

        /// <summary>
        /// The speaker-preset features the model's presets carry (the Flexa set unless a family says otherwise).
        /// </summary>
        public virtual DalroVio.SpeakerPreset.SpeakerPresetFeatures SupportedSpkPresetFeatures => DalroVio.SpeakerPreset.SpeakerPresetFeatures.Flexa;

        /// <summary>
        /// Time (ms) a preset recall may take before the command counts as failed.
        /// </summary>
        public virtual int PresetPlayCommandTimeout => 30;

        /// <summary>
        /// Interval (ms) between two probes of a device of this model.
        /// </summary>
        public virtual int ProbeIntervall => 5000;

        /// <summary>
        /// Temperature thresholds (Celsius) of the percentage scale the entity reports; the entity's own defaults unless a model says otherwise.
        /// </summary>
        public virtual double TemperatureLowThreshold => 0.0;

        public virtual double TemperatureWarningThreshold => 75.0;

        public virtual double TemperatureAlarmThreshold => 85.0;

        /// <summary>
        /// Shortest time (ms) a device of this model stays offline while it reboots.
        /// </summary>
        public virtual int MinimumRebootOfflineTime => 30000;

        /// <summary>
        /// Whether the mains supply is present, from a slow readings reply: the mains peak
        /// voltage reading is above zero.
        /// </summary>
        public virtual bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
        {
            return operation.Ali.VMainsPeak > 0;
        }

        #endregion

        #region Snapshots

        /// <summary>
        /// Model tag written into (and checked when reading) a snapshot file.
        /// </summary>
        public virtual string SnapshotModel => m_Version;

        /// <summary>
        /// Whether a device parameter path belongs in a snapshot: the live preset tree, with the
        /// group extras only when groups are allowed.
        /// </summary>
        public virtual bool IsValidPathForSnapshot(string ampliPath, bool groupsAllowed)
        {
            if (!ampliPath.StartsWith("/Device/Audio/Presets/Live/", StringComparison.Ordinal))
                return false;

            return groupsAllowed || !ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/", StringComparison.Ordinal);
        }

        #endregion

        #region Firmware update

        /// <summary>
        /// Code of the product family in firmware file names.
        /// </summary>
        public virtual string FirmwareModelFamilyCode => "F";

        /// <inheritdoc />
        public virtual string FirmwareModelIdentifier => FirmwareModelFamilyCode;

        /// <inheritdoc />
        public virtual string FirmwareUpdateFeedUrl
        {
            get
            {
                string serverPath;
                switch (FirmwareDownloadManager.Istance.FirmwareUpdateVersionType)
                {
                    case VersionType.Stable:
                    case VersionType.Latest:
                        serverPath = "https://download.example/lab/fwUpdate";
                        break;
                    case VersionType.Test:
                        serverPath = "https://download.example/lab/fwUpdateRc";
                        break;
                    default:
                        serverPath = "https://www.audio-vendor.example/0/" + "fwUpdate";
                        break;
                }
                return $"{serverPath}/{FirmwareModelIdentifier}/{FirmwareModelIdentifier}.xml";
            }
        }

        /// <summary>
        /// Where the uploaded firmware file is moved on the device.
        /// </summary>
        public virtual string DestinationPath => "/tmp/update.zip";

        /// <summary>
        /// File whose presence makes the device's controller power down before a reboot; none
        /// by default.
        /// </summary>
        public virtual string FullpathForTivaReboot => null;

        public virtual bool IsScpUpload => false;

        public virtual bool WaitOthersUploadsToFinalizeFw => false;

        public virtual FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.FileFlexa;

        public virtual bool IsFirmwareFileEncrypt => true;

        /// <summary>
        /// Longest time (ms) a firmware update may take.
        /// </summary>
        public virtual int MaximumUpdateTime => 600000;

        /// <summary>
        /// Oldest firmware version this software can drive.
        /// </summary>
        protected virtual string MinimumSupportedFwVersion => "0.0.0.0";

        public virtual IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new FlexaHttpFirmwareUpdateHandler(entity, WaitOthersUploadsToFinalizeFw);
        }

        #endregion

        #region Entities

        /// <summary>
        /// An active-speaker model (a Flexa built into a speaker) creates the active-speaker entity,
        /// any other the rack amplifier.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            if (this is DalroVio.Entities.ActiveSpeakers.IActiveSpeakerModel)
                return new FlexaActiveSpeaker(this, id);

            return new FlexaRackAmplifier(this, id);
        }

        public override Type GetCreateEntityType() => this is DalroVio.Entities.ActiveSpeakers.IActiveSpeakerModel ? typeof(FlexaActiveSpeaker) : typeof(FlexaRackAmplifier);

        /// <summary>
        /// A new entity of this model holding the default values a speaker preset is compared
        /// against.
        /// </summary>
        public virtual Flexa CreateEntityForSpeakerPresetDefault()
        {
            return (Flexa)CreateEntity(Guid.NewGuid());
        }

        /// <summary>
        /// Whether entities of this model may join the group.
        /// </summary>
        public virtual bool CanBeGroupedBy(IGroup group)
        {
            return group != null;
        }

        #endregion

        #region Identification and polling

        /// <summary>
        /// Flexa devices are found by the protocol's discovery, not by an identification command.
        /// </summary>
        public override int IdentificationTimeOut => 0;

        public override Command IdentificationCommand => null;

        protected override void InitializePeriodicInvokes()
        {
        }

        #endregion

        #region State details

        /// <summary>
        /// Whether this model gives state details to a container of the type; all by default.
        /// </summary>
        protected virtual bool IsStateDetailsTypeSupported(Type type)
        {
            return true;
        }

        /// <summary>
        /// State details for a container of the given type: none when the model does not serve
        /// that type, else the model's own register.
        /// </summary>
        protected virtual bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            if (forType != null && !IsStateDetailsTypeSupported(forType))
            {
                details = null;
                return false;
            }

            return TryExtractStateDetails(stateDetailsId, out details);
        }

        /// <summary>
        /// The state details the Flexa blocks ask of the model by descriptor: the mains current limit
        /// of the power supply (the range a 2-channel model of the family gives; models with other
        /// mains limits register their own first).
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) },
        };

        /// <summary>
        /// The state details the Flexa blocks ask by id and register nowhere themselves: the meters of
        /// the signal inputs and outputs, the switches, gains and locks of every block, the limiters'
        /// hold and soft knee, the maximum thresholds a model's limiters accept (models register
        /// their own first), the pilot tone, damping, and the custom FIR, crossover and parametric
        /// filters of the equalizers (ranges and defaults not given by the sources).
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsIdRegister = new Dictionary<Enum, IStateDetails>
        {
            { BaseSignalInput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 200, 0.01, 1, UnitMeasure.Volt) },
            { BaseSignalOutput.StateDetailsEnum.VRms, new NumericalChangeableStateDetails(0, 0, 200, 0.01, 1, UnitMeasure.Volt) },
            { BaseSignalOutput.StateDetailsEnum.VPeak, new NumericalChangeableStateDetails(0, 0, 200, 0.01, 1, UnitMeasure.Volt) },
            { BaseSignalOutput.StateDetailsEnum.IRms, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 1, UnitMeasure.Ampere) },
            { BaseSignalOutput.StateDetailsEnum.IPeak, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 1, UnitMeasure.Ampere) },
            { SourceBlock.StateDetailsEnum.CustomThresholdSignalDetect, new NumericalChangeableStateDetails(-60, -100, 0, 0.1, 1, UnitMeasure.Decibel) },
            { SourceBlock.StateDetailsEnum.PilotToneDetection, new NumericalChangeableStateDetails(-60, -100, 0, 0.1, 1, UnitMeasure.Decibel) },
            { PriorityBlock.StateDetailsEnum.Priority, new StateDetails<int>(0) },
            { SimplePilotToneBlock.StateDetails.Amplitude, new NumericalChangeableStateDetails(-20, -60, 0, 0.1, 1, UnitMeasure.Decibel) },
            { SimplePilotToneBlock.StateDetails.LowThr, new NumericalChangeableStateDetails(-40, -60, 0, 0.1, 1, UnitMeasure.Decibel) },
            { SimplePilotToneBlock.StateDetails.HighThr, new NumericalChangeableStateDetails(-10, -60, 0, 0.1, 1, UnitMeasure.Decibel) },
            { Common.Components.StateDetailsEnum.Name, new StateDetails<string>(string.Empty) },
            { Common.Components.StateDetailsEnum.SerialNumber, new StateDetails<string>(string.Empty) },
            { Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -40, 15, 0.1, 1, UnitMeasure.Decibel) },
            { Common.Components.StateDetailsEnum.Shading, new NumericalChangeableStateDetails(0, -40, 0, 0.1, 1, UnitMeasure.Decibel) },
            { Common.Components.StateDetailsEnum.Polarity, new BooleanStateDetails(false) },
            { Common.Components.StateDetailsEnum.Mute, new BooleanStateDetails(false) },
            { Common.Components.StateDetailsEnum.EqEnable, new BooleanStateDetails(false) },
            { Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false) },
            { Common.Components.StateDetailsEnum.LockingCode, new StateDetails<string>(null) },
            { Common.Components.StateDetailsEnum.LockingArea, new BooleanStateDetails(false) },
            { Common.Components.StateDetailsEnum.Locking, new EnumerableStateDetails<LockingType>(LockingType.Unlocked, new EnumerableValueCoercer<LockingType>(LockingType.Unlocked, LockingType.Locked, LockingType.Hidden, LockingType.Partial_IO)) },
            { DampingControlBlock.StateDetailsEnum.DampingFactor, new NumericalChangeableStateDetails(0, 0, 100, 1, 10, UnitMeasure.None) },
            { DampingControlBlock.StateDetailsEnum.LockingCode, new StateDetails<string>(string.Empty) },
            { DampingControlBlock.StateDetailsEnum.LockingArea, new BooleanStateDetails(false) },
            { BaseLimiterProcessingBlock.StateDetailsEnum.Hold, new NumericalChangeableStateDetails(100, 0, 1000, 1, 10, UnitMeasure.Millisecond) },
            { SoftKnee.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(0, -20, 0, 0.1, 1, UnitMeasure.Decibel) },
            { SoftKnee.StateDetailsEnum.Enable, new BooleanStateDetails(false) },
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 5000, 1, 100, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 200, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 200, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 200, 0.1, 1, UnitMeasure.Volt) },
            { CustomFIRFilter.StateDetailsEnum.SampleRate, new EnumerableStateDetails<SamplingRate>(SamplingRate.At48kHz, new EnumerableValueCoercer<SamplingRate>(SamplingRate.At96kHz, SamplingRate.At48kHz)) },
            { CustomFIRFilter.StateDetailsEnum.Taps, new StateDetails<IEnumerable<double>>(new double[0]) },
            { CustomFIRFilter.StateDetailsEnum.TapsNumber, new StateDetails<int>(0) },
            { CrossoverFilter.StateDetailsEnum.Alignment, new EnumerableStateDetails<CrossoverFilterAlignment>(CrossoverFilterAlignment.LinkwitzRiley, new EnumerableValueCoercer<CrossoverFilterAlignment>(CrossoverFilterAlignment.LinkwitzRiley, CrossoverFilterAlignment.Butterworth, CrossoverFilterAlignment.Bessel)) },
            { CrossoverFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(100, 20, 20000, 1, 10, UnitMeasure.Hertz) },
            { CrossoverFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(24, 6, 48, 6, 6, UnitMeasure.DecibelPerOctave) },
            { Layer.StateDetailsEnum.LayerMode, new StateDetails<LayerMode>(LayerMode.Parametric) },
            { IIRFilter.StateDetailsEnum.Type, new EnumerableStateDetails<ParametricFilterType>(ParametricFilterType.Peaking, new EnumerableValueCoercer<ParametricFilterType>(ParametricFilterType.Peaking, ParametricFilterType.LowShelving, ParametricFilterType.HighShelving, ParametricFilterType.LowPass, ParametricFilterType.HighPass, ParametricFilterType.BandPass, ParametricFilterType.BandStop, ParametricFilterType.AllPass)) },
            { IIRFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(1000, 20, 20000, 1, 10, UnitMeasure.Hertz) },
            { IIRFilter.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -15, 15, 0.1, 1, UnitMeasure.Decibel) },
            { IIRFilter.StateDetailsEnum.Q, new NumericalChangeableStateDetails(1, 0.1, 10, 0.01, 0.1, UnitMeasure.None) },
            { IIRFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(6, 6, 12, 1, 2, UnitMeasure.DecibelPerOctave) },
        };

        /// <summary>
        /// A model's own state details by id (its limiter threshold ranges), set in its constructor:
        /// looked up before the family register, so its entries replace the shared ones.
        /// </summary>
        protected Dictionary<Enum, IStateDetails> m_overridableStateDetailsRegister;

        /// <summary>
        /// The model's register by id; the number of channels is the model's output channels.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            if (m_overridableStateDetailsRegister != null && m_overridableStateDetailsRegister.TryGetValue(stateDetailsId, out details))
                return true;

            if (Equals(stateDetailsId, Common.Components.StateDetailsEnum.NumberOfChannels))
            {
                details = new StateDetails<int>(NumberOfOutputChannels);
                return true;
            }

            return m_stateDetailsIdRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details);
        }

        #endregion

        #region IProvideRestrictions

        /// <summary>
        /// The restrictions this model puts on a block; a Flexa model has none of its own.
        /// </summary>
        public virtual bool TryGetBlockRestrictions(string restrictionId, out IList<Restriction> restrictions)
        {
            restrictions = null;
            return false;
        }

        #endregion
    }
}
