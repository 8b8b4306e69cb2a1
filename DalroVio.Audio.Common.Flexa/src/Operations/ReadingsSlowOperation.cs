/*
 * Carries one slow-rate set of device readings as a plain data object. AdLink, Ali, Digi,
 * External, ArmInfoSlow and AlarmStatus are single grouped sub-objects, while Ampli,
 * SourceSelection, PreOutputProcess, OutputProcess, EnergySaveSwitch, ChannelAlarmStatuses and
 * MuteCodes are lists of repeated entries. The constructor creates every group and empty list
 * except Harmonica, so code that fills it sets values on the existing objects and appends list
 * entries rather than replacing them. Nullable members let a reading stay unknown instead of
 * defaulting to zero or false.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Derives from BaseOperation and adds no behaviour of its own, only state to be filled in and
    /// read.
    /// </summary>
    public class ReadingsSlowOperation : BaseOperation
    {
        
        #region AD Link
        /// <summary>
        /// Get-only, so the AdLinkValue instance made in the constructor cannot be swapped; its
        /// properties are set in place.
        /// </summary>
        public AdLinkValue AdLink { get; }
        public class AdLinkValue
        {
            public double Temp1Peak { get; set; }
            public double Temp2Peak { get; set; }
            public double TempUpPeak { get; set; }
        }
        #endregion

        #region ALI
        public AliValue Ali { get; }
        /// <summary>
        /// Most members are non-nullable and read 0 until set. FanCurrent, FanStatus, MainsStatus,
        /// PowerSupplyStatus, TempHeatSink, VAuxN and VAuxP are nullable, so an absent reading can
        /// stay null.
        /// </summary>
        public class AliValue
        {
            public double ActivePowerPeak { get; set; }
            public double Fan1Peak { get; set; }
            public double Fan2Peak { get; set; }
            public double? FanCurrent { get; set; }
            public FanStatus? FanStatus { get; set; }
            public int FullHalfBridge { get; set; }
            public double IMainsPeak { get; set; }
            public double IMainsRms { get; set; }
            public int MainsPhases { get; set; }
            public MainsStatus? MainsStatus { get; set; }
            public PowerSupplyStatus? PowerSupplyStatus { get; set; }
            public double TempAuxAvg { get; set; }
            public double TempAuxPeak { get; set; }
            public double TempCPU { get; set; }
            public double? TempHeatSink { get; set; }
            public double TempMosLeftAvg { get; set; }
            public double TempMosLeftPeak { get; set; }
            public double TempMosRightAvg { get; set; }
            public double TempMosRightPeak { get; set; }
            public double TempNTC { get; set; }
            public double TempTAS { get; set; }
            public double TempTrasfAvg { get; set; }
            public double TempTrasfPeak { get; set; }
            public double TempTrasfPfcAvg { get; set; }
            public double TempTrasfPfcPeak { get; set; }
            public double V15NPeak { get; set; }
            public double V15PPeak { get; set; }
            public double V15StdbyPPeak { get; set; }
            public double V18NPeak { get; set; }
            public double V18PPeak { get; set; }
            public double V24Peak { get; set; }
            public double? VAuxN { get; set; }
            public double? VAuxP { get; set; }
            public double VccNPeak { get; set; }
            public double VccPPeak { get; set; }
            public double VExtPeak { get; set; }
            public double VMainsPeak { get; set; }
            public double VMainsRms { get; set; }
            public double VRectPeak { get; set; }
            public double VRectRms { get; set; }
        }
        #endregion


        #region Ampli
        /// <summary>
        /// Starts empty; the list reference is fixed, and AmpliValue entries are appended to it.
        /// </summary>
        public List<AmpliValue> Ampli { get; }
        public class AmpliValue
        {
            public double AuxCurrentN { get; set; }
            public double AuxCurrentP { get; set; }
            public double OverCurrentChA { get; set; }
            public double OverCurrentChB { get; set; }
            public double RailNPeakChA { get; set; }
            public double RailNPeakChB { get; set; }
            public double RailPPeakChA { get; set; }
            public double RailPPeakChB { get; set; }
            public double TempChAAvg { get; set; }
            public double TempChAPeak { get; set; }
            public double TempChBAvg { get; set; }
            public double TempChBPeak { get; set; }
        }
        #endregion

        #region ARM
        public ArmInfoSlowValue ArmInfoSlow { get; }
        /// <summary>
        /// CloudGatewayEnabled, TemperatureCombined and TemperaturePercenage are nullable and can
        /// stay unknown, while the usage figures default to 0.
        /// </summary>
        public class ArmInfoSlowValue
        {
            public bool? CloudGatewayEnabled { get; set; }
            public double CpuUsage { get; set; }
            public double DiskUsage { get; set; }
            public double MemoryUsage { get; set; }
            public double? TemperatureCombined { get; set; }
            public int? TemperaturePercenage { get; set; }
        }
        #endregion

        #region Digi Link
        public DigiValue Digi { get; }
        public class DigiValue
        {
            public double TempDdrPeak { get; set; }
            public double TempUpPeak { get; set; }
        }
        #endregion

        #region Harmonica
        /// <summary>
        /// Unlike the other groups, this property has a setter and the constructor does not create
        /// it, so it is null until assigned and readers must check for null.
        /// </summary>
        public HarmonicaValue Harmonica { get; set; }
        public class HarmonicaValue
        {
            public string AvailableVersion { get; set; }
            public string CurrentVersion { get; set; }
            public bool DiscoveryEnabled { get; set; }
            public bool Enabled { get; set; }
            public bool Present { get; set; }
            /// <summary>
            /// UpdateEnabled and UpdatePercent are nullable, unlike the other Harmonica flags, so
            /// they can stay unset.
            /// </summary>
            public bool? UpdateEnabled { get; set; }
            public int? UpdatePercent { get; set; }
        }
        #endregion

        #region External
        public ExternalValue External { get; }
        public class ExternalValue
        {
            public double TempAmbPeak { get; set; }
        }
        #endregion

        #region Source Selection
        /// <summary>
        /// Starts empty like the other lists. Nothing here fixes its length, so readers go by
        /// Count.
        /// </summary>
        public List<SourceSelectionValue> SourceSelection { get; }
        public class SourceSelectionValue
        {
            public int Aes3Carrier { get; set; }
            public bool ForceAux { get; set; }
            /// <summary>
            /// HiPassFreq is a float, while the other numeric readings in this class are double or
            /// int.
            /// </summary>
            public float HiPassFreq { get; set; }
            /// <summary>
            /// The four PilotToneDetectActual values share the suffixes 0 to 3 with the four
            /// PilotToneDetectedActual flags below.
            /// </summary>
            public double PilotToneDetectActual0 { get; set; }
            public double PilotToneDetectActual1 { get; set; }
            public double PilotToneDetectActual2 { get; set; }
            public double PilotToneDetectActual3 { get; set; }
            public bool PilotToneDetectedActual0 { get; set; }
            public bool PilotToneDetectedActual1 { get; set; }
            public bool PilotToneDetectedActual2 { get; set; }
            public bool PilotToneDetectedActual3 { get; set; }
            public int SelectedBackup { get; set; }
        }
        #endregion

        #region Pre Output Process
        public List<PreOutputProcessValue> PreOutputProcess { get; }

        public class PreOutputProcessValue
        {
            public double ExternalGain { get; set; }
            /// <summary>
            /// Nullable, so an entry can carry ExternalGain while this value stays unknown.
            /// </summary>
            public double? GPIScaledValue { get; set; }
        }
        #endregion

        #region Output Process
        public List<OutputProcessValue> OutputProcess { get; }
        public class OutputProcessValue
        {
            /// <summary>
            /// Initialised to true, unlike every other non-nullable bool in this class, which
            /// starts false; a new entry therefore reports detected until set otherwise.
            /// </summary>
            public bool DetectedNominalImpedanceRms { get; set; } = true; //default value is True
            public double DetectionNominalImpedanceRms { get; set; }
            /// <summary>
            /// Each detection value has a matching IsValid flag that starts false, so a fresh entry
            /// marks its 0 readings as not valid.
            /// </summary>
            public bool DetectionNominalImpedanceRmsIsValid { get; set; }
            public int DipSwitch { get; set; }
            public bool IsLoadImpedanceBusy { get; set; }
            public double LoadImpedanceMeasured { get; set; }
            public bool PilotToneDetectedImpedanceRms { get; set; }
            public bool PilotToneDetectedRms { get; set; }
            public double PilotToneDetectionImpedanceRms { get; set; }
            public bool PilotToneDetectionImpedanceRmsIsValid { get; set; }
            public double PilotToneDetectionRms { get; set; }
            public bool PilotToneDetectionRmsIsValid { get; set; }
        }
        #endregion

        #region Energy save switch
        public List<EnergySaveSwitchValue> EnergySaveSwitch { get; }
        public class EnergySaveSwitchValue
        {
            public bool IsActive { get; set; }
            public bool IsEnabled { get; set; }

            /// <summary>
            /// Chains to the two-argument constructor, giving a switch that is neither enabled nor
            /// active.
            /// </summary>
            public EnergySaveSwitchValue():
                this(false, false) {}

            /// <summary>
            /// Arguments come in the order isEnabled, isActive, the reverse of the property
            /// declaration order, so positional calls must follow this order.
            /// </summary>
            public EnergySaveSwitchValue(bool isEnabled, bool isActive)
            {
                IsEnabled = isEnabled;
                IsActive = isActive;
            }
        }
        #endregion

        #region Channels alarm status
        /// <summary>
        /// Starts empty; a ChannelAlarmStatus entry is appended for each status that is read.
        /// </summary>
        public List<ChannelAlarmStatus> ChannelAlarmStatuses { get; }
        /// <summary>
        /// Uses public fields instead of properties, so code that reflects only over properties
        /// will not see them. Non-nullable flags default to false and nullable ones to null, which
        /// the comments below treat as unknown.
        /// </summary>
        public class ChannelAlarmStatus
        {
            /// <summary> Clip alarm indicating saturation. </summary>
            public bool Clip;
            /// <summary> Generic load alarm. null when unknown. </summary>
            public bool? GenericLoadAlarm;
            /// <summary> Internal protection alarm has tripped. </summary>
            public bool IAux;
            /// <summary> Load detect value. null when unknown. </summary>
            public bool? LoadDetect;
            /// <summary> Load monitor value. null when unknown. </summary>
            public bool? LoadMonitor;
            /// <summary> Load impedance alarm. </summary>
            public bool LowLoadProt;
            /// <summary> Some other channel protection has tripped. </summary>
            public bool Other;
            /// <summary> Pilot tone detect value. null when unknown. </summary>
            public bool? PilotToneDetect;
            /// <summary> Pilot tone voltage value. null when unknown. </summary>
            public bool? PilotToneVoltage;
            /// <summary> True when protection bit is set but the specific protection
            /// type the bit is about is undetermined. null when unknown.</summary>
            public bool? Protection;
            /// <summary> Thermal limiting is ongoing. null when unknown. </summary>
            public bool? ProtectionThermalLimiting;
            /// <summary> Unrecoverable error occurred. null when
            /// unknown. </summary> 
            public bool? ProtectionUnrecoverable;
            /// <summary> SOA protection alarm has tripped. </summary>
            public bool SoaThermal;
            /// <summary> Module temperature is too high. </summary>
            public bool Temp;
            /// <summary> Rail below threshold or gate driver error. </summary>
            public bool VRail;
        }
        #endregion

        #region Global alarm status
        public GlobalAlarmStatus AlarmStatus { get; }
        /// <summary>
        /// Also made of public fields, all plain bools defaulting to false except FaultCode.
        /// </summary>
        public class GlobalAlarmStatus
        {
            public bool DigiTempStatus;
            public bool Fan;
            /// <summary>
            /// Nullable, so a missing code reads as null rather than 0.
            /// </summary>
            public int? FaultCode;
            public bool GenericHwFault;
            public bool GlobalAd;
            public bool GlobalDa;
            public bool HighOverTemperature;
            public bool ModerateOverTemperature;
            public bool PowerSupplyMainPhases;
            public bool PsTempAlarmStatus;
            public bool VAuxAlarmStatus;
        }
        #endregion

        #region Mute codes
        /// <summary>
        /// Starts empty; MuteCode entries are appended to it.
        /// </summary>
        public List<MuteCode> MuteCodes { get; }
        #endregion

        #region Standby info
        /// <summary>
        /// Nullable with a setter: it stays null until a reading sets it, which keeps an unknown
        /// standby state apart from false.
        /// </summary>
        public bool? IsStandbyActive { get; set; }
        #endregion

        #region Virtual or Real operation
        /// <summary>
        /// Plain settable flag that defaults to false; nothing in this class reads it.
        /// </summary>
        public bool IsVirtualOperation { get; set; }
        #endregion



        /// <summary>
        /// Creates every get-only group and list so readers can use them without null checks.
        /// Harmonica stays null, IsStandbyActive stays null and IsVirtualOperation stays false.
        /// </summary>
        public ReadingsSlowOperation()
        {
            Ali = new AliValue();
            Ampli = new List<AmpliValue>();
            AdLink = new AdLinkValue();
            External = new ExternalValue();
            Digi = new DigiValue();
            ArmInfoSlow = new ArmInfoSlowValue();
            SourceSelection = new List<SourceSelectionValue>();
            OutputProcess = new List<OutputProcessValue>();
            PreOutputProcess = new List<PreOutputProcessValue>();
            EnergySaveSwitch = new List<EnergySaveSwitchValue>();
            ChannelAlarmStatuses = new List<ChannelAlarmStatus>();
            MuteCodes = new List<MuteCode>();
            AlarmStatus = new GlobalAlarmStatus();
        }
    }
}
