/*
 * Describes a single-channel loudspeaker unit as a model: fixed identity strings, firmware-update
 * settings, and two static registers of state details that the unit's parts query for value
 * ranges, steps, units and defaults. The constructor stores the version string, which feeds
 * Version and UniqueId. It also gates the meter, status and DSP-parameter commands with
 * IPAL.CanInvokeCommand and sets a reference firmware compared per build.
 * InitializePeriodicInvokes then schedules meter and status polling with their own delays.
 * InternalCreateEntity and GetCreateEntityType both name the IPAL entity class. The
 * TryExtractStateDetails overloads answer lookups from the registers, shared by every instance,
 * through a virtual type filter.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.ActiveSpeakers;

using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using Commands = IPALProtocol.Commands;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Models.Ipal.IPAL.Components;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.FirmwareUpdate;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Network;
using DalroVio.Versioning;
using DalroVio.Events;
using DalroVio.Graphics.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public abstract class BaseIPALModel :  BaseRemoteableEntityModel, IProvideStateDetails, IEventDefinitionProvider, IHaveFwUpdateAlert, IFirmwareUpdatableModel, IProvideFwVersionParse, IActiveSpeakerModel, ICanHaveDefaultPreset
    {
        #region Fields
        /// <summary>
        /// Assigned once in the constructor and never changed. It is read by Version and appended
        /// to UniqueId, so models built with different versions report different unique ids.
        /// </summary>
        private readonly string m_version;

        /// <summary>
        /// Static delays shared by every model instance, used only when InitializePeriodicInvokes
        /// registers the meter poll (35 ms) and the status poll (200 ms).
        /// </summary>
        private static readonly TimeSpan m_minGetMetersDelay = TimeSpan.FromMilliseconds(35);
        private static readonly TimeSpan m_minGetStatusDelay = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Filled once by the static constructor and only read afterwards. Each key is a
        /// descriptor's shared Instance, so a lookup must pass that same descriptor object.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Details the unit's blocks ask by id and register nowhere themselves: the wrapper's name,
        /// serial and channel count, and every block's lock state and on/off switch (an IPAL has one
        /// channel; its equalizer filters start off).
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsIdRegister = new Dictionary<Enum, IStateDetails>
        {
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Name, new StateDetails<string>("Ipal") },
            { DalroVio.Audio.Common.Components.StateDetailsEnum.SerialNumber, new StateDetails<string>(string.Empty) },
            { DalroVio.Audio.Common.Components.StateDetailsEnum.NumberOfChannels, new StateDetails<int>(1) },
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false) },
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Locking, new EnumerableStateDetails<LockingType>(LockingType.Unlocked, new EnumerableValueCoercer<LockingType>(LockingType.Unlocked, LockingType.Locked)) },

            // The equalizer's parametric layer, its two crossovers and sixteen parametric bands: the alignments and types the
            // protocol carries (ranges and defaults not given by the sources).
            { Layer.StateDetailsEnum.LayerMode, new StateDetails<LayerMode>(LayerMode.Parametric) },
            { CrossoverFilter.StateDetailsEnum.Alignment, new EnumerableStateDetails<CrossoverFilterAlignment>(CrossoverFilterAlignment.LinkwitzRiley, new EnumerableValueCoercer<CrossoverFilterAlignment>(CrossoverFilterAlignment.LinkwitzRiley, CrossoverFilterAlignment.Bessel, CrossoverFilterAlignment.Butterworth, CrossoverFilterAlignment.ChebyshevFirstKind, CrossoverFilterAlignment.Gaussian)) },
            { CrossoverFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(100, 20, 20000, 1, 10, UnitMeasure.Hertz) },
            { CrossoverFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(24, 6, 48, 6, 6, UnitMeasure.DecibelPerOctave) },
            { IIRFilter.StateDetailsEnum.Type, new EnumerableStateDetails<ParametricFilterType>(ParametricFilterType.PEAK, new EnumerableValueCoercer<ParametricFilterType>(ParametricFilterType.PEAK, ParametricFilterType.CO1, ParametricFilterType.CO2, ParametricFilterType.CO3, ParametricFilterType.CO4, ParametricFilterType.CO8, ParametricFilterType.CO16, ParametricFilterType.CO512)) },
            { IIRFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(1000, 20, 20000, 1, 10, UnitMeasure.Hertz) },
            { IIRFilter.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, -15, 15, 0.1, 1, UnitMeasure.Decibel) },
            { IIRFilter.StateDetailsEnum.Q, new NumericalChangeableStateDetails(1, 0.1, 10, 0.01, 0.1, UnitMeasure.None) },
            { IIRFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(6, 6, 12, 1, 2, UnitMeasure.DecibelPerOctave) },
        };
        #endregion

        #region Properties

        /// <summary>
        /// The compatibility id and FirmwareModelIdentifier both yield "IPAL" but are separate
        /// members; only the firmware identifier is virtual and can differ in a derived model.
        /// </summary>
        public override string CompatibilityId { get { return "IPAL"; } }
        public override string Manufacturer { get { return "Garsalin"; } }
        public override string Category { get { return "IpalMod Series"; } }
        public override string Name { get { return "IpalMod"; } }
        public override string ShortName { get { return Name; } }
        /// <summary>
        /// Built on every read from the stored version; for a version "2.1" this yields "IPAL MOD
        /// 2.1".
        /// </summary>
        public override string UniqueId { get { return "IPAL MOD " + Version; } }
        public override string Description { get { return "Integrated Power Amplifier Loudspeaker"; } }
        
        #region IDeviceFamily
        /// <summary>
        /// A new family object is created on each read, and DeviceFamilyId reads its ID through
        /// this property each time.
        /// </summary>
        public override IDeviceFamily DeviceFamily => new IPALModelFamily();
        #endregion

        #region IFirmwareUpdateableModel

        public FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.IPAL;
        public virtual bool IsFirmwareFileEncrypt => false;
        /// <summary>
        /// The value is 60,000, written as 60 times 1000; derived models may override it.
        /// </summary>
        public virtual int MaximumUpdateTime => 60 * 1000;
        public bool IsScpUpload => true;
        /// <summary>
        /// Recomputed on each read from the download manager's current version type, so changing
        /// that type changes the feed without touching the model.
        /// </summary>
        public virtual string FirmwareUpdateFeedUrl
        {
            get
            {
                var serverPath = "";
                // Stable and Latest share one base path and Test has its own; any other version
                // type falls to the default base.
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
                // The identifier appears twice, as folder and file name; with the default
                // identifier the tail is "/IPAL/IPAL.xml".
                return $"{serverPath}/{FirmwareModelIdentifier}/{FirmwareModelIdentifier}.xml";
            }
        }
        public virtual bool WaitOthersUploadsToFinalizeFw => false;
        public virtual string FirmwareModelIdentifier => "IPAL";
        /// <summary>
        /// Set only in the constructor, since the setter is private.
        /// </summary>
        public FirmwareReference ReferenceFwVersion { get; private set; }
        #endregion

        public string Version
        {
            get { return m_version; }
        }

        /// <summary>
        /// The model supplies a zero identification timeout and, below, no identification command.
        /// </summary>
        public override int IdentificationTimeOut
        {
            get { return 0; }
        }

        public override Command IdentificationCommand
        {
            get { return null; }
        }

        /// <summary>
        /// This class never assigns it; only a derived model can set a default preset.
        /// </summary>
        public AudioSystemStatusEntity DefaultPreset { get; protected set; }

        /// <summary>
        /// The id of the model's device family, under which a status names the family it was saved
        /// from.
        /// </summary>
        public int DeviceFamilyId => DeviceFamily.ID;

        /// <summary>
        /// Fixed false for every model of this type.
        /// </summary>
        public override bool IsRackable { get { return false; } }
        #endregion

        /// <summary>
        /// Runs once, before the first use of the type, so every instance and derived model shares
        /// one register. A repeated key in this initializer would throw while the type initializes,
        /// which would make the type unusable. Entries built with NumericalChangeableStateDetails
        /// take two more numbers than the plain NumericalStateDetails entries. A few plain entries
        /// also pass one extra number before the unit.
        /// </summary>
        static BaseIPALModel()
        {
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                { DeviceNameStateDescriptor.Instance, new StateDetails<string>(DeviceNameStateDescriptor.Instance, "Ipal") },
                { InputVoltageStateDescriptor.Instance, new NumericalStateDetails(InputVoltageStateDescriptor.Instance, 0, 0, 10, UnitMeasure.Volt) },
                { PressureStateDescriptor.Instance, new NumericalStateDetails(PressureStateDescriptor.Instance, 0, 0, 100, UnitMeasure.GramPerSquareCentimeters) },
                { Pressure20StateDescriptor.Instance, new NumericalStateDetails(Pressure20StateDescriptor.Instance, 0, 0, 10, UnitMeasure.GramPerSquareCentimeters) },
                { OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 0, 0, 200, UnitMeasure.Volt) },
                { OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 0, 0, 100, UnitMeasure.Ampere) },
                { MeanPowerStateDescriptor.Instance, new NumericalStateDetails(MeanPowerStateDescriptor.Instance, 0, 0, 1000, UnitMeasure.Watt) },
                { PowerStateDescriptor.Instance, new NumericalStateDetails(PowerStateDescriptor.Instance, 0, 0, 5000, UnitMeasure.Watt) },
                { ExcursionStateDescriptor.Instance, new NumericalStateDetails(ExcursionStateDescriptor.Instance, 0, 0, 40, UnitMeasure.Millimiter) },
                { RMSCurrentStateDescriptor.Instance, new NumericalStateDetails(RMSCurrentStateDescriptor.Instance, 0, 0, 50, UnitMeasure.Ampere) },
                { AvgAcouPowerStateDescriptor.Instance, new NumericalStateDetails(AvgAcouPowerStateDescriptor.Instance, 0, 0, 3000, 1, UnitMeasure.Watt) },
                { AvgRarStateDescriptor.Instance, new NumericalStateDetails(AvgRarStateDescriptor.Instance, 0, -5000, 5000, UnitMeasure.Rayls) },
                { CurrentLimiterGainRedStateDescriptor.Instance, new NumericalStateDetails(CurrentLimiterGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { PowerLimiterGainRedStateDescriptor.Instance, new NumericalStateDetails(PowerLimiterGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { CurrentClampGainRedStateDescriptor.Instance, new NumericalStateDetails(CurrentClampGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { ClipLimiterGainRedStateDescriptor.Instance, new NumericalStateDetails(ClipLimiterGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { ThermalLimiterGainRedStateDescriptor.Instance, new NumericalStateDetails(ThermalLimiterGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { ExcursionLimiterGainRedStateDescriptor.Instance, new NumericalStateDetails(ExcursionLimiterGainRedStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Decibel) },
                { AcouEfficiencyStateDescriptor.Instance, new NumericalStateDetails(AcouEfficiencyStateDescriptor.Instance, 0, 0, 100, 2, UnitMeasure.Percentage) },
                { NominalImpedanceStateDescriptor.Instance, new NumericalStateDetails(NominalImpedanceStateDescriptor.Instance, 0, 0, 10, UnitMeasure.Ohm) },
                { RMSVoltageStateDescriptor.Instance, new NumericalStateDetails(RMSVoltageStateDescriptor.Instance, 0, 0, 200, UnitMeasure.Volt) },
                { ModuleTemperatureStateDescriptor.Instance, new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance,0, 0, 80, UnitMeasure.Celsius) },
                { ProtectionStateDescriptor.Instance, new EnumerableStateDetails<ProtectionType>(ProtectionStateDescriptor.Instance, ProtectionType.Clear, new EnumerableValueCoercer<ProtectionType>(Enum.GetValues(typeof(ProtectionType)).OfType<ProtectionType>())) },
                { MainsPresenceStateDescriptor.Instance, new BooleanStateDetails(MainsPresenceStateDescriptor.Instance) },
                { LastOnOffStateDescriptor.Instance, new BooleanStateDetails(LastOnOffStateDescriptor.Instance) },
                { ReadyStateDescriptor.Instance, new BooleanStateDetails(ReadyStateDescriptor.Instance) },
                { OnOffSoftwareStateDescriptor.Instance, new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance) },
                { PowerSavingStateDescriptor.Instance, new BooleanStateDetails(PowerSavingStateDescriptor.Instance) },
                { IdleStateDescriptor.Instance, new BooleanStateDetails(IdleStateDescriptor.Instance) },
                { DPCConnectedStateDescriptor.Instance, new BooleanStateDetails(DPCConnectedStateDescriptor.Instance) },
                { SignalPresenceStateDescriptor.Instance, new BooleanStateDetails(SignalPresenceStateDescriptor.Instance) },
                { ProtectonCountStateDescriptor.Instance, new NumericalStateDetails(ProtectonCountStateDescriptor.Instance, 0, 0, 65535, UnitMeasure.None) },
                { LoadImpedanceStateDescriptor.Instance, new NumericalStateDetails(LoadImpedanceStateDescriptor.Instance, 0, 0, 65535, UnitMeasure.Ohm) },
                { MaxOutputVoltageStateDescriptor.Instance, new NumericalStateDetails(MaxOutputVoltageStateDescriptor.Instance, 0, 0, 255, UnitMeasure.Volt) },
                { ClipLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(ClipLimiterEnableStateDescriptor.Instance) },
                { PowerLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(PowerLimiterEnableStateDescriptor.Instance) },
                { CurrentClampEnableStateDescriptor.Instance, new BooleanStateDetails(CurrentClampEnableStateDescriptor.Instance) },
                { CurrentLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(CurrentLimiterEnableStateDescriptor.Instance) },
                { ThermalLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(ThermalLimiterEnableStateDescriptor.Instance) },
                { ExcursionLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(ExcursionLimiterEnableStateDescriptor.Instance) },
                { VoltageRMSLimiterEnableStateDescriptor.Instance, new BooleanStateDetails(VoltageRMSLimiterEnableStateDescriptor.Instance) },
                { ExternalGainStateDescriptor.Instance, new NumericalStateDetails(ExternalGainStateDescriptor.Instance, 0, -100.0, 255.0, 2, UnitMeasure.Decibel) },
                { DeviceMuteStateDescriptor.Instance, new BooleanStateDetails(DeviceMuteStateDescriptor.Instance) },
                { PhaseReverseStateDescriptor.Instance, new BooleanStateDetails(PhaseReverseStateDescriptor.Instance) },
                { GlobalDelayStateDescriptor.Instance, new NumericalChangeableStateDetails(GlobalDelayStateDescriptor.Instance, 0, 0, 1300, 0.1, 1, UnitMeasure.Millisecond) },
                { CurrentProtectionStateDescriptor.Instance, new NumericalChangeableStateDetails(CurrentProtectionStateDescriptor.Instance, 110, 1, 120, 1, 5, UnitMeasure.Ampere) },
                { InternalGainStateDescriptor.Instance, new NumericalChangeableStateDetails(InternalGainStateDescriptor.Instance, 0, -40, 20, 0.1, 1, UnitMeasure.Decibel) },
                { IpalModeStateDescriptor.Instance, new StateDetails<ModeIPAL>(IpalModeStateDescriptor.Instance, ModeIPAL.Normal) },
                { SafeModeStateDescriptor.Instance, new BooleanStateDetails(SafeModeStateDescriptor.Instance, false) },
                { SafeModePowerLimiterStateDescriptor.Instance, new NumericalChangeableStateDetails(SafeModePowerLimiterStateDescriptor.Instance, 20.0, 10.0, 100.0, 1, 5, UnitMeasure.Watt) },
                { RpStateDescriptor.Instance, new NumericalChangeableStateDetails(RpStateDescriptor.Instance, 2300, 1, 1000000, 1, 10, UnitMeasure.Ohm) },
                { ActiveInductanceStateDescriptor.Instance, new NumericalChangeableStateDetails(ActiveInductanceStateDescriptor.Instance, 0, -2000, 2000, 1, 4, UnitMeasure.MicroHenry) },

                { AES3SupportStateDescriptor.Instance, new BooleanStateDetails(AES3SupportStateDescriptor.Instance) },
                { RJ45LinkStateDescriptor.Instance, new EnumerableStateDetails<RJ45LinkState>(RJ45LinkStateDescriptor.Instance, RJ45LinkState.Undefined, new EnumerableValueCoercer<RJ45LinkState>(Enum.GetValues(typeof(RJ45LinkState)).OfType<RJ45LinkState>())) },
                { RJ45PresenceStateDescriptor.Instance, new BooleanStateDetails(RJ45PresenceStateDescriptor.Instance) }
            };
        }

        /// <summary>
        /// Internal, so only code in this assembly can build a model.
        /// </summary>
        internal BaseIPALModel(string version)
        {
            m_version = version;

            // The three command types are gated by IPAL.CanInvokeCommand, while the periodic meter
            // and status polls are registered later with
            // RemoteableEntity.DefaultCanInvokePredicate.
            AddInvokePredicate(typeof(Commands.GetMetersCommand), IPAL.CanInvokeCommand);
            AddInvokePredicate(typeof(Commands.GetStatusCommand), IPAL.CanInvokeCommand);
            AddInvokePredicate(typeof(Commands.GetDSPAllParamsCommand), IPAL.CanInvokeCommand);

            // The version is already stored by now, so anything the FirmwareReference reads from
            // this model through the passed reference sees it.
            ReferenceFwVersion = new FirmwareReference("1.8.2.0", this, FirmwareReference.CompareMode.PerBuild);
        }

        /// <summary>
        /// Looks the descriptor up in the static register. An unregistered descriptor returns false
        /// and leaves details null.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details);
        }

        /// <summary>
        /// The keys are boxed values of several enum types, and boxed enums compare equal only when
        /// both type and value match. So CrossoverFilter.StateDetailsEnum.Frequency and
        /// IIRFilter.StateDetailsEnum.Frequency are separate entries even if their underlying
        /// numbers coincide.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsIdRegister.TryGetValue(stateDetailsId, out details);
        }

        /// <summary>
        /// Whether this model gives state details to a container of the type; all by default.
        /// </summary>
        protected virtual bool IsStateDetailsTypeSupported(Type type)
        {
            return true;
        }

        /// <summary>
        /// State details for a block of the given type: none when the model does not serve that
        /// type, else the model's register by id.
        /// </summary>
        protected virtual bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // A null type skips the filter entirely. With the default filter accepting every type,
            // the result is the same as the plain id lookup.
            if (forType != null && !IsStateDetailsTypeSupported(forType))
            {
                details = null;
                return false;
            }

            // A supported type gets no entries of its own: the same shared id register answers for
            // every block type.
            return TryExtractStateDetails(stateDetailsId, out details);
        }

        /// <summary>
        /// The entity receives this model and the optional id; it must stay the same class that
        /// GetCreateEntityType reports.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new Audio.Models.Ipal.IPAL.IPAL(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(Audio.Models.Ipal.IPAL.IPAL);
        }

        #region IEventDefinitionProvider

        /// <summary>
        /// An iterator with only yield break, so callers get an empty sequence, not null.
        /// </summary>
        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            yield break;
        }

        #endregion

        #region IFirmwareUpdateableModel

        public IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            // A new handler is created for each call and bound to the given entity.
            return new IpalFirmwareUpdateHandler(entity);
        }

        #endregion

        #region IHaveFwUpdateAlert

        public SelectionAlert GetSelectionAlert(RemoteEntity entity)
        {
            // The localized alert text is formatted with the entity's UniqueId, so the message
            // names the specific unit being updated.
            return new SelectionAlert(Audio.Models.Ipal.Localization.TextKeysIpal.FwUpdateAlertMessage.GetString().FormatInvariant(entity.UniqueId), true);
        }

        #endregion
        /// <summary>
        /// A string that FirmwareVersion.TryParse rejects yields FirmwareVersion.Empty instead of
        /// an exception, so callers must check for Empty rather than catch.
        /// </summary>
        public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
        {
            if (!FirmwareVersion.TryParse(firmwareVersionString, out FirmwareVersion firmwareVersion))
            {
                return FirmwareVersion.Empty;
            }
            return firmwareVersion;
        }
        /// <summary>
        /// Two polls are registered on every initialization: meters with the 35 ms delay and status
        /// with the 200 ms delay, each with a new command object.
        /// </summary>
        protected override void InitializePeriodicInvokes()
        {
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Commands.GetMetersCommand(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetMetersDelay));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new Commands.GetStatusCommand(), RemoteableEntity.DefaultCanInvokePredicate, m_minGetStatusDelay));
        }

        /// <summary>
        /// Fixed at Center for every model of this type.
        /// </summary>
        public Orientation Orientation => Orientation.Center;

    }
}
