/*
 * Abstract base for the X Series models that fixes the names, identifiers and capability values
 * shared by each variant. It declares the capability interfaces and implements the simple values
 * they need. Derived classes pass a version string, and its first character becomes the channel
 * number. That number feeds Name, ShortName, FirmwareModelIdentifier and SnapshotModel, so for a
 * version of "8_ND" these read "X8", "X8", the base identifier followed by 8, and "X-8-unknown".
 */
using System.Diagnostics.CodeAnalysis;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Commands;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.SpeakerPreset;
using ISupportLimitersHold = DalroVio.Audio.Common.Interfaces.ISupportLimitersHold;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    /// <summary>
    /// A Garsalin device class based on X Series.
    /// </summary>
    public abstract class XSeriesBaseModel : FlexaBasedModel.WithUniversoSupport,
        ICanChangeSpeakerLayout,
        ISupportWifi,
        ISupportAlarmDetection,
        ISupportAES3,
        ISupportPowerConfig,
        ISupportMaxCurrentDraw,
        ISupportBasePowerConfig,
        ISupportTriPhase,
        ISupportWebApp,
        ISupportLatencyKStyle,
        ISupportLog,
        ISupportSpeakerNote,
        ISupportWayCopyPaste,
        ISupportLowLoadProtectionAlarm,
        ISupportLogin,
        ISupportSpeakerEq,
        ISupportAdvancedEq,
        ISupportUserBlock,
        ISupportCurrentLimiter,
        ISupportTruePowerLimiter,
        ISupportManufacturerEqualizer,
        ISupportDampingControl,
        ISupportDiagnostics,
        ISupportLiveImpedance,
        ISupportInternalSignalGenerator,
        ISupportHarmonics,
        ISupportDspUsage,
        ISupportLimitersFrequencyShaping,
        ISupportLimitersSoftKnee,
        ISupportLimitersHold,
        ISupportLimitedGroup,
        ISupportDiagnosticNominalImpedance,
        ISupportDiagnosticsAlarms,
        ISupportDynamicEq,
        ICanSupportInstSysModel,
        ISupportClipLimiterFlags,
        ISupportDiagnosticLoadMonitor,
        ISupportBlinkViaPilotTone,
        ISupportDiagnosticPilotToneGenerator,
        ISupportDiagnosticVoltageMonitor
    {
        #region Implementation
        #region Fields
        /// <summary>
        /// Set once in the constructor and read by the name and identifier properties. It stays 0
        /// when the version does not start with a digit.
        /// </summary>
        private readonly int m_channelNumber;
        #endregion
        #endregion

        #region Public
        #region Properties
        
        /// <summary>
        /// Virtual, so a derived model can report false while all other base values stay the same.
        /// </summary>
        public virtual bool SupportInstSys => true;

        public override string Category => "X Series";

        public override string Description => "An X-powered device";

        /// <summary>
        /// Creates a new family object on every read, so two reads return different instances.
        /// </summary>
        public override IDeviceFamily DeviceFamily => new XSeriesModelFamily();

        public override string Name => "X" + m_channelNumber;

        public override string ShortName => "X" + m_channelNumber;

        /// <summary>
        /// With double.MaxValue and double.MinValue as bounds, no finite reading lies above the
        /// maximum or below the minimum.
        /// </summary>
        public double MainsVoltageMaxThreshold => double.MaxValue;

        public double MainsVoltageMinThreshold => double.MinValue;

        public int DynamicEqFiltersCount => 3;

        public int InternalGeneratorProcessingLineId => 10;

        /// <summary>
        /// Virtual, unlike the neighbouring fixed counts, so a derived model may change the group
        /// limit of 8.
        /// </summary>
        public virtual int MaxSupportedGroups => 8;

        public bool SupportsMainsIPeak => true;

        public bool SupportsMainsVPeak => true;
        #endregion

        #region Fields
        public override string FirmwareModelFamilyCode => "X";
    
        /// <summary>
        /// Appends the parsed channel number to the inherited identifier; for example, a version of
        /// "4" adds "4".
        /// </summary>
        public override string FirmwareModelIdentifier => base.FirmwareModelIdentifier + m_channelNumber;

        public override double ImpedanceHizThreshold => 400;

        public override string SnapshotModel => $"X-{m_channelNumber}-unknown";
       
        public override SpeakerPresetFeatures SupportedSpkPresetFeatures => SpeakerPresetFeatures.Flexa; 
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XSeriesBaseModel" /> class.
        /// </summary>
        protected XSeriesBaseModel(string version) : base(version)
        {
            // Only the first character is parsed: "4_ND" gives 4 and "8" gives 8, so only
            // single-digit counts can be represented. On a non-digit, TryParse leaves 0 and the
            // returned false is ignored; an empty version makes Substring throw.
            int.TryParse(version.Substring(0, 1), out m_channelNumber);
        }
        #endregion
        #endregion
    }
}
