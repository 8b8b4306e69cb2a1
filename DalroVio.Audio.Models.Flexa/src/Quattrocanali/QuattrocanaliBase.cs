/*
 * Abstract base for the four-input, four-output Quattrocanali models. It declares the capability
 * interfaces, fixes the firmware and update constants, and builds Name and ShortName from a
 * suffix. The constructor creates ChangeableRange with empty DIP0, DIP1 and DIP2 buckets and
 * prepares the firmware shell commands. Only then does it call the abstract initChangeableRange,
 * so each subclass fills the buckets during base construction.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class QuattrocanaliBase : FlexaBasedModel,
        IEntityModelChangeableRangeWithPower,
        ICanChangeSpeakerLayout,
        ISupportGPO, ISupportAlarmDetection,
        ISupportExternalGain,
        ISupportEnergySave,
        ISupportToneGeneration,
        ISupportAdvancedMatrix,
        ISupportAudioFileManagement,
        ISupportAutomuteBeforeEnergySave,
        ISupportPowerConfig, ISupportBasePowerConfig,
        ISupportPhaseVoltageStatus,
        IHaveDipswitches,
        DalroVio.Entities.Interfaces.ISupportWebApp,
        DalroVio.Entities.Interfaces.ISupportLatencyKStyle,
        Audio.Models.Flexa.Interfaces.ISupportLog,
        Audio.Models.Flexa.Interfaces.ISupportBridge,
        Audio.Models.Flexa.Interfaces.ISupportSpeakerNote,
        Audio.Models.Flexa.Interfaces.ISupportWayCopyPaste,
        Audio.Models.Flexa.Interfaces.ISupportLogin,
        Audio.Models.Flexa.Interfaces.ISupportSpeakerEq,
        Audio.Models.Flexa.Interfaces.ISupportAdvancedEq,
        Audio.Models.Flexa.Interfaces.ISupportAudioPlayer,
        Audio.Models.Flexa.Interfaces.ISupportCurrentLimiter,
        Audio.Models.Flexa.Interfaces.ISupportTruePowerLimiter,
        Audio.Models.Flexa.Interfaces.ISupportManufacturerEqualizer,
        DalroVio.Entities.Interfaces.ISupportDiagnostics,
        Audio.Models.Flexa.Interfaces.ISupportDampingControl,
        Audio.Models.Flexa.Interfaces.ISupportLiveImpedance,
        Audio.Models.Flexa.Interfaces.ISupportInternalSignalGenerator,
        Audio.Models.Flexa.Interfaces.ISupportHarmonics,
        Audio.Models.Flexa.Interfaces.ISupportDspUsage,
        Audio.Models.Flexa.Interfaces.ISupportLimitersFrequencyShaping,
        Audio.Models.Flexa.Interfaces.ISupportLimitersSoftKnee,
        Audio.Common.Interfaces.ISupportLimitersHold,
        Audio.Models.Flexa.Interfaces.ICanStandby,
        Audio.Common.Windows.GPI.ISupportGpi,
        DalroVio.Entities.Interfaces.ISupportDiagnosticNominalImpedance,
        Audio.Models.Flexa.Interfaces.ISupportLowLoadProtectionAlarm,
        Audio.Models.Flexa.Interfaces.ISupportDiagnosticsAlarms,
        Audio.Models.Flexa.Interfaces.ISupportDynamicEq,
        Audio.Windows.InstallSys.ISupportInstSysModel
    {
        // Set once by the constructor and read by the name properties here and in
        // QuattrocanaliNoDante.
        protected internal readonly string m_nameSuffix;

        // Called once from the constructor, before any subclass constructor body runs. Overrides
        // add entries to the three buckets already in place.
        protected abstract void initChangeableRange();

        public override string Category
        {
            get { return "Quattrocanali Series"; }
        }

        public override string Name
        {
            // For the suffix "8804" this gives "Quattrocanali 8804 DSP+D", and ShortName gives
            // "4CH-8804D".
            get { return "Quattrocanali " + m_nameSuffix + " DSP+D"; }
        }

        public override string ShortName
        {
            get { return "4CH-" + m_nameSuffix + "D"; }
        }

        public override string Description
        {
            get { return "An Quattrocanali DSP+D device"; }
        }

        public override IDeviceFamily DeviceFamily
        {
            // Returns a new family object on every read.
            get { return new QuattrocanaliModelFamily(); }
        }
        
        // The outer key is a DipSwitch value and the inner key a state details id. The property is
        // get-only, so only the dictionaries' contents change after construction.
        public Dictionary<Enum, Dictionary<Enum, IStateDetails>> ChangeableRange { get; }

        public DipswitchPositionEn DipswitchPosition { get { return DipswitchPositionEn.TOP_SIDE; } }

        // With the extreme double values as limits, every finite voltage lies inside the range.
        public double MainsVoltageMinThreshold { get { return double.MinValue; } }

        public double MainsVoltageMaxThreshold { get { return double.MaxValue; } }

        public virtual int NumberOfGpi { get { return 4; } }

        public override int ProbeIntervall { get { return 3500; } }

        public override string FirmwareModelFamilyCode
        {
            get { return "M"; }
        }

        public override string DestinationPath
        {
            get { return "/opt/device/spare/upgrade4.zip"; }
        }

        public override int MaximumUpdateTime
        {
            get { return 900000; }
        }

        public override int NumberOfInputChannels
        {
            get { return 4; }
        }

        public override int NumberOfOutputChannels
        {
            get { return 4; }
        }

        public override bool IsFirmwareFileEncrypt
        {
            get { return false; }
        }

        public override string FirmwareModelIdentifier
        {
            get { return "4CH"; }
        }

        public override DalroVio.FirmwareUpdateType FirmwareUpdateType
        {
            get { return DalroVio.FirmwareUpdateType.CS_DUAL_APP; }
        }

        public override int PresetPlayCommandTimeout
        {
            get { return 80; }
        }

        public override string SnapshotModel
        {
            // Formats to "CH4-4-0". Quattrocanali8804NoDante overrides it with a different last
            // number.
            get { return string.Format("CH4-{0}-{1}", 4, 0); }
        }

        internal QuattrocanaliBase(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix + version)
        {
            m_nameSuffix = nameSuffix;

            // The buckets must exist before initChangeableRange runs, because subclasses index
            // them directly and a missing key throws KeyNotFoundException.
            ChangeableRange = new Dictionary<Enum, Dictionary<Enum, IStateDetails>>();
            ChangeableRange.Add(Common.DipSwitch.DIP0, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(Common.DipSwitch.DIP1, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(Common.DipSwitch.DIP2, new Dictionary<Enum, IStateDetails>());

            // Two shell commands. The first moves the file named by the \*{tmpFwPath}*\ token to
            // DestinationPath. The second starts a background nohup job that sleeps for the
            // \*{timeout}*\ token and then reboots. DestinationPath is a virtual call, so a
            // subclass override already applies here.
            m_FwCommandToSend = new string[] { "mv \"\\*{tmpFwPath}*\\\" \"" + DestinationPath + "\"",
                "/usr/bin/nohup /bin/sh -c \"/bin/sleep \\*{timeout}*\\ ; /sbin/shutdown -r now\" &"};

            // Last step, so overrides see the buckets and the other fields already set.
            initChangeableRange();
        }

        public override bool GetMainsPresenceStatus(DalroVio.Audio.Common.Flexa.Operations.ReadingsSlowOperation operation)
        {
            // Only the first amplifier entry's channel A positive rail peak is tested. Mains
            // counts as present only above 40, so exactly 40 reads as absent.
            return operation.Ampli[0].RailPPeakChA > 40;
        }
    }
}
