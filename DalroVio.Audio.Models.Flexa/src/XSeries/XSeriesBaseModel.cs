/*
 * Holds the values shared by every X-series device model. The channel count is read from the first
 * character of the version string, and most names and identifiers are derived from it. The class
 * also declares support for a large set of feature interfaces, which code such as the tab builder
 * checks with type tests.
 */
using System;
using DalroVio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    public class XSeriesBaseModel : FlexaBasedModel, ICanChangeSpeakerLayout, ISupportWifi, ISupportAlarmDetection, ISupportAES3, ISupportPowerConfig, ISupportBasePowerConfig, ISupportTriPhase, IEntityModel, IProvideUniqueId, ISupportWebApp, ISupportLatencyKStyle, IRequireSetTime, ISupportLog, ISupportSpeakerNote, ISupportWayCopyPaste, ISupportLowLoadProtectionAlarm, ISupportLogin, ISupportSpeakerEq, ISupportAdvancedEq, ISupportCurrentLimiter, ISupportTruePowerLimiter, ISupportManufacturerEqualizer, ISupportDiagnostics, ISupportDampingControl, ISupportLiveImpedance, ISupportInternalSignalGenerator, ISupportHarmonics, ISupportDspUsage, ISupportLimitersFrequencyShaping, ISupportLimitersSoftKnee, ISupportLimitersHold, ICanStandby, ISupportLimitedGroup, ISupportDiagnosticNominalImpedance, ISupportDiagnosticsAlarms, ISupportDynamicEq, ISupportInstSysModel
    {
        /// <summary>
        /// A constructor that fails to parse the first character leaves this at 0, giving names
        /// like "X0".
        /// </summary>
        private readonly int m_channelNumber;

        public override double ImpedanceHizThreshold { get { return 400; } }

        public override IDeviceFamily DeviceFamily
        {
            // A new family object is created on every access.
            get { return new XSeriesModelFamily(); }
        }

        public override string Name { get { return "X"+m_channelNumber; } }

        public override string ShortName { get { return "X" + m_channelNumber; } }

        /// <summary>
        /// Appends the channel count to the base identifier, so a base value "A" with 4 channels
        /// gives "A4".
        /// </summary>
        public override string FirmwareModelIdentifier { get { return base.FirmwareModelIdentifier + m_channelNumber; } }

        /// <summary>
        /// For 4 channels this gives "X-4-unknown".
        /// </summary>
        public override string SnapshotModel { get { return string.Format("X-{0}-unknown", m_channelNumber); } }

        public override string FirmwareModelFamilyCode { get { return "X"; } }

        /// <summary>
        /// Eight groups unless a subclass overrides it.
        /// </summary>
        public virtual int MaxSupportedGroups { get { return 8; } }

        protected XSeriesBaseModel(string version)
			: base(version)
		{
			// The version must have at least one character, because Substring(0, 1) is taken. For
			// example, version "4.x" gives 4, Name "X4" and ShortName "X4".
			Int32.TryParse(version.Substring(0, 1), out this.m_channelNumber);
		}

        public double MainsVoltageMinThreshold
        {
            get
            {
                // The minimum and maximum span the whole double range, so any mains voltage
                // reading lies between them.
                return double.MinValue;
            }
        }

        public double MainsVoltageMaxThreshold
        {
            get
            {
                return double.MaxValue;
            }
        }
    }
}
