/*
 * Abstract root of the Quattrocanali models. It declares a long list of capability interfaces and
 * answers many of them with fixed values, such as 4 input and 4 output channels, 4 GPI and 4 GPO,
 * and "Split" as the default port mode. The constructor passes prefix + version to
 * FlexaBasedModel.WithUniversoSupport, stores the name suffix and creates ChangeableRange with an
 * empty table for each of Dip0, Dip1 and Dip2. It then calls the abstract initChangeableRange so
 * that each concrete model fills those tables. Name and ShortName are built from the stored
 * suffix, and subclasses may override them.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.SpeakerPreset;
using OperationTimeoutException = DalroVio.Exceptions.OperationTimeoutException;
using DalroVio.Audio.Common.Flexa.Operations;
using Enum = System.Enum;
using IStateDetails = DalroVio.Entities.Components.IStateDetails;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    public abstract class QuattrocanaliBase : FlexaBasedModel.WithUniversoSupport, IEntityModelChangeableRange,
        IEntityModelChangeableRangeWithPower, IHaveDipswitches, ICanSupportInstSysModel,
        ICanChangeSpeakerLayout, ISupportGPO, ISupportAlarmDetection, ISupportExternalGain, ISupportEnergySave,
        ISupportToneGeneration, ISupportAdvancedMatrix, ISupportAudioFileManagement, ISupportAutomuteBeforeEnergySave,
        ISupportPowerConfig, ISupportMaxCurrentDraw, ISupportBasePowerConfig, ISupportPhaseVoltageStatus,
        ISupportWebApp, ISupportLatencyKStyle, ISupportBridge, ISupportSpeakerNote, ISupportWayCopyPaste,
        ISupportLogin, ISupportSpeakerEq, ISupportAdvancedEq, ISupportUserBlock, ISupportAudioPlayer,
        ISupportCurrentLimiter, ISupportTruePowerLimiter, ISupportManufacturerEqualizer, ISupportDiagnostics,
        ISupportDampingControl, ISupportLiveImpedance, ISupportInternalSignalGenerator, ISupportHarmonics,
        ISupportDspUsage, ISupportLimitersFrequencyShaping, ISupportLimitersSoftKnee, ISupportLimitersHold,
        ISupportGpi, ISupportDiagnosticNominalImpedance, ISupportLowLoadProtectionAlarm, ISupportDiagnosticsAlarms,
        ISupportDynamicEq, IEntityModel, IProvideUniqueId, IAmDesignedForInstallations,
        ISupportSourceSelectionGPOTrigger, ISupportClipLimiterFlags, ISupportBlinkViaPilotTone,
        ISupportDiagnosticLoadMonitor, ISupportDiagnosticPilotToneGenerator, ISupportDiagnosticVoltageMonitor {

        #region Fields

        /// <summary>
        /// Assigned only in the constructor. Name and ShortName read it here and in
        /// QuattrocanaliNoDante.
        /// </summary>
        protected internal readonly string m_nameSuffix;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Invoked from the constructor before any derived constructor body runs, so an override
        /// can rely on ChangeableRange and m_nameSuffix but not on state that a derived constructor
        /// sets.
        /// </summary>
        protected abstract void initChangeableRange();

        #endregion Methods

        #region Properties

        public virtual bool SupportInstSys => true;
        public override string Category => "Quattrocanali Series";
        public override string Description => "An Quattrocanali DSP+D device";
        /// <summary>
        /// Each get creates a new QuattrocanaliModelFamily.
        /// </summary>
        public override IDeviceFamily DeviceFamily => new QuattrocanaliModelFamily();
        /// <summary>
        /// For example, a suffix of "8804" gives "Quattrocanali 8804 DSP+D" and, from ShortName,
        /// "4CH-8804D".
        /// </summary>
        public override string Name => "Quattrocanali " + m_nameSuffix + " DSP+D";
        public override string ShortName => "4CH-" + m_nameSuffix + "D";

        #endregion Properties

        #region Constructors

        internal QuattrocanaliBase(string versionPrefix, string version, string nameSuffix) : base(versionPrefix + version)
        {
            // Set before initChangeableRange runs, so an override can already read it.
            m_nameSuffix = nameSuffix;
            ChangeableRange = new Dictionary<Enum, Dictionary<Enum, IStateDetails>>();
            ChangeableRange.Add(DipSwitch.Dip0, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Dip1, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Dip2, new Dictionary<Enum, IStateDetails>());
            // Must come after the three Add calls above, because overrides index
            // ChangeableRange[DipSwitch.DipN] and would throw on a missing key.
            initChangeableRange();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The property has only a getter and is assigned only in the constructor. The outer
        /// dictionary keeps the same three keys, and only the inner tables gain entries.
        /// </summary>
        public Dictionary<Enum, Dictionary<Enum, IStateDetails>> ChangeableRange { get; }
        /// <summary>
        /// Always Dip0 at this level; the property never yields Dip1 or Dip2.
        /// </summary>
        public DipswitchPositionEn DipswitchPosition => DipswitchPositionEn.Dip0;
        public int PlayerProcessingLineId => 8;
        /// <summary>
        /// This and MainsVoltageMinThreshold sit at the extremes of double, so any finite reading
        /// falls between them.
        /// </summary>
        public double MainsVoltageMaxThreshold => double.MaxValue;
        public double MainsVoltageMinThreshold => double.MinValue;

        public int DynamicEqFiltersCount => 3;

        public virtual int NumberOfGpi => 4;
        public int NumberOfGpo => 4;
        public int InternalGeneratorProcessingLineId => 10;

        public override string GetDefaultPortMode()
        {
            return "Split";
        }

        public bool SupportsMainsIPeak => true;
        public bool SupportsMainsVPeak => true;

        public override string FirmwareModelFamilyCode => "M";
        public override string FirmwareModelIdentifier => "4CH";
        public override FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.Self;
        public override bool IsFirmwareFileEncrypt => false;



        public override int MaximumUpdateTime => 900000;
        public override int NumberOfInputChannels => 4;

        public override int NumberOfOutputChannels => 4;

        public override int PresetPlayCommandTimeout => 80;

        public override int ProbeIntervall => 3500;

        /// <summary>
        /// Gives "CH4-4-0"; subclasses may override it, as the 8804 model does with "CH4-4-6".
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 0);

        public override SpeakerPresetFeatures SupportedSpkPresetFeatures => SpeakerPresetFeatures.Flexa;

        /// <summary>
        /// Ignores operation and reports mains as present in every case.
        /// </summary>
        public override bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
        {
            return true;
        }
        #endregion Properties
    }
}
