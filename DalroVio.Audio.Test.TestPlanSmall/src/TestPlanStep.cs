/*
 * Holds the settings of one test step, together with the entry type of the operation table those
 * steps refer to. A step is built either empty, for XmlSerializer and DeepClone, or from an
 * operation name, in which case it copies that operation's description and default delay from the
 * static Operations table shared by all steps. The public properties are the persisted form:
 * XmlSerializer reads and writes them by name, while the protected fields only back them.
 * GetOperationDefaultDescription and GetTotalTimeSec combine the operation name, command text and
 * delays into a label and a time estimate, and fall back to the table entry for any operation they
 * do not handle themselves.
 */
namespace DalroVio.Audio.Test.TestPlanSmall
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.IO;
    using System.Xml.Serialization;
    using DalroVio.Audio.Test;
    using DalroVio.Audio.Test.Measurement;
    using DalroVio.Audio.Test.BurnInTypes;

    /// <summary>
    /// One step of a phase: the operation to run, identified by the StepOperation string, plus
    /// every setting any operation may need.
    /// </summary>
    [Serializable()]
    public class TestPlanStep
    {
        #region Private Members
        /// <summary>
        /// Must match an operation name known to Operations; GetTotalTimeSec and
        /// GetOperationDefaultDescription look it up by this string.
        /// </summary>
        protected string m_StepOperation = "OP_DELAY";
        /// <summary>
        /// Raw command text. GetOperationDefaultDescription reads it for the PSU, X_, HV_ and
        /// EEPROM operations, and UpdateDescription copies it into the description; the empty
        /// default makes those cases fall back to the table text.
        /// </summary>
        protected string m_CommandString = "";
        protected bool m_BreakBefore = false;
        protected bool m_BreakAfter = false;
        protected int m_Index = 0;
        /// <summary>
        /// With no initializer this starts at the enum's zero value, and a step loaded from XML
        /// without this element keeps that value.
        /// </summary>
        protected enDiscoveryMode m_DiscoveryMode;
        /// <summary>
        /// Used as a per-repetition interval only when RepeatNum is positive; see GetTotalTimeSec.
        /// </summary>
        protected int m_RepeatIntervalSec =0;
        protected bool m_Enabled = true;
        protected bool m_LoadParallel = false;
        protected string m_Description = "";
        protected bool m_HaltOnFail = true;
        /// <summary>
        /// Default used by the parameterless constructor and deserialization; the op constructor
        /// replaces it with the operation's default delay.
        /// </summary>
        protected int m_DelaySec = 1;
        /// <summary>
        /// These three enum fields also start at their zero values, because neither constructor
        /// sets them.
        /// </summary>
        protected AES3InputRouting m_AES3InputRouting;
        protected InputRouting m_InputRouting;
        protected enSupplyVoltage m_PowerSupply;
        protected bool m_DiscoveryCheckSerial = true;
        /// <summary>
        /// Unlike the routing enums above, this one gets an explicit default, so new steps check
        /// both channels.
        /// </summary>
        protected enDiscoveryChannels m_DiscoveryChannels = enDiscoveryChannels.BOTH;
        protected int m_NumModule = 0;
        protected int m_NumPreset = 0;
        /// <summary>
        /// Unlike most string fields here, these four start as null rather than "". XmlSerializer
        /// leaves out null strings when writing, so they stay null after a save and load or a
        /// DeepClone.
        /// </summary>
        protected string m_BoardCode;
        protected string m_FirmwareVersion;
        protected string m_TivaCoreFWVersion;
        protected string m_TivaBootFWVersion;
        /// <summary>
        /// Each string field set to "" here is written to XML as an empty element, not left out.
        /// </summary>
        protected string m_MeasurementsDescription = "";
        /// <summary>
        /// Positive values are a repeat count; zero or negative values change how GetTotalTimeSec
        /// reads it.
        /// </summary>
        protected int m_RepeatNum = 1;
        protected bool m_LogMeasurementsInSessionSummary = true;

        /// <summary>
        /// Created here because the Measurements property has no setter: XmlSerializer and callers
        /// can only add to this list, never replace it.
        /// </summary>
        protected List<Measurement> m_Measurements = new List<Measurement>();
        protected string m_APxProjectFile;
        protected string m_APxSignalPath;
        protected string m_APxSelectedMeasurement;
        protected bool m_APxPDFReport = false;
        protected bool m_APxCSVReport = false;
        /// <summary>
        /// Initialised so a new step never hands out a null LGTxMeasurement, although the public
        /// setter can still put null here.
        /// </summary>
        protected LGTxMeasurement m_LGTxMeasurement = new LGTxMeasurement();
        protected bool m_APxRunSigPath = false;
        protected bool m_ApxGenerator = false;
        protected bool m_APxSaveSigPathReport = false;
        protected bool m_APxSaveMeasReport = false;
        protected string m_APxCh1Name;
        protected string m_APxCh2Name;
        protected string m_ApxModel;
        protected string m_ChannelLoads = "";
        protected string m_InputSignal = "";
        protected bool m_SetLoadForStep = false;
        protected bool m_SetStimulusForStep = false;
        /// <summary>
        /// The three Remove flags default to true, so a step undoes the load, stimulus and power it
        /// set up unless a flag is cleared.
        /// </summary>
        protected bool m_RemoveLoadAfterStep = true;
        protected bool m_RemoveStimulusAfterStep = true;
        protected bool m_RemovePowerAfterStep = true;
        protected bool m_SetAudioRouting = false;
        protected SwitchBehaviour m_SwitchBehaviour = SwitchBehaviour.XLRToAES3B;
        protected bool m_DSP = true;
        protected bool m_UpdateFirmware = false;
        protected string m_FirmwareFile = "";
        /// <summary>
        /// Measured in minutes, unlike the other durations in this class, which are in seconds.
        /// </summary>
        protected int m_FirmwareUpdateTimeoutMin = 10;
        protected bool m_forceMAC = false;
        protected string m_EthernetFront = "";
        protected string m_EthernetRear = "";
        protected string m_GigabitRear = "";
        protected bool m_EthernetRouting = false;
        protected bool m_SetPowerSupply = false;
        protected bool m_SetActivePreset = false;
        /// <summary>
        /// PresetDelaySec and EndDelaySec start at 0 and are not part of GetTotalTimeSec, so
        /// setting them does not change the time estimate.
        /// </summary>
        protected int m_PresetDelaySec;
        protected bool m_DoStartDelay = false;
        protected bool m_DoEndDelay = false;
        protected int m_EndDelaySec;
        protected bool m_StartAmplifierCommunications = false;
        protected bool m_Discovery = false;
        protected bool m_StopAmplifierCommunications = false;
        protected bool m_GenerateIRISCodes = false;
        protected string m_IRISActivityCode = "";
        protected string m_IRISActivityDescription = "";
        protected string m_IRISSymptomsCode = "";
        protected string m_IRISSymptomsDescription = "";
        protected string m_IRISAreaCode = "";
        protected string m_IRISAreaDescription = "";
        protected string m_IRISConditionsCode = "";
        protected string m_IRISConditionsDescription = "";
        protected string m_IRISChannelsCode = "";
        protected string m_IRISChannelsDescription = "";
        protected string m_WarningMessage = "";
        protected bool m_BlinkActiveDevice = true;
        protected string m_Model = "";

        #region K parameters
        /// <summary>
        /// The only K parameter kept as an int; the others are strings holding numbers as text,
        /// e.g. "26", and nothing in this class parses them.
        /// </summary>
        protected int m_FakeTemperature = 200;
        protected string m_KParm_InputGain1 = "26";
        protected string m_KParm_InputGain2 = "26";
        protected string m_KParm_MaxOutVoltage1 = "225";
        protected string m_KParm_MaxOutVoltage2 = "225";
        protected string m_KParm_MaxMainsCurrent = "32";
        protected bool m_KParm_ClipEnabled1 = true;
        protected bool m_KParm_ClipEnabled2 = true;
        protected bool m_KParm_GateEnabled1 = false;
        protected bool m_KParm_GateEnabled2 = false;
        protected string m_KParm_IdleTime = "0";
        /// <summary>
        /// Exposed through the property named K10PrivomexOutputVoltage, which is also its XML
        /// element name.
        /// </summary>
        protected string m_KPrivomexOutputVoltage = "0";
        #endregion

        #region GPIO
        protected string m_GPIO_CheckPattern = "";
        #endregion

        #region PAL
        protected string m_PAL_MeasureMode = "Peak";
        #endregion

        #region Generic Interface parameters
        protected string m_PlaybackDeviceName = "";
        /// <summary>
        /// Free-form parameter list for generic operations, exposed read-only as Parameters and
        /// filled by adding to it, like Measurements.
        /// </summary>
        protected List<string> m_StepParameters = new List<string>();
        #endregion

        #endregion

        #region Static Members
        /// <summary>
        /// Shared by every step; the constructor and the time and description helpers all read
        /// operation data from it.
        /// </summary>
        protected static OperationTypes Operations = new OperationTypes();

        #endregion

        #region Constructors
        /// <summary>
        /// Needed by XmlSerializer and DeepClone; it leaves the field defaults, including the
        /// "OP_DELAY" operation, unchanged.
        /// </summary>
        public TestPlanStep()
        {
        }

        /// <summary>
        /// Copies the operation's description and default delay into the step, so later changes to
        /// the operation table do not affect steps already built.
        /// </summary>
        public TestPlanStep(string op)
        {
            // The name is stored as given and then used to look up the table entry; both lookups
            // below use the same name, so the description and delay come from the same operation.
            m_StepOperation = op;
            m_Description = Operations.GetByName(op).Description;
            m_DelaySec = Operations.GetByName(op).DefaultDelaySec;
        }
#endregion

        #region Properties
        /// <summary>
        /// Defaults to true for new and loaded steps alike, unless the XML sets it.
        /// </summary>
        public bool HaltOnFail
        {
            get { return m_HaltOnFail; }
            set { m_HaltOnFail = value; }
        }

        /// <summary>
        /// Only a getter, yet XmlSerializer still writes the list and refills it on load through
        /// Add.
        /// </summary>
        public List<Measurement> Measurements
        {
            get { return m_Measurements; }
        }

        public LGTxMeasurement LGTxMeasurement
        {
            get { return m_LGTxMeasurement; }
            set { m_LGTxMeasurement = value; }
        }

        /// <summary>
        /// Changing the operation here does not refresh Description or DelaySec; only the string
        /// constructor copies them from the table, so they keep the previous operation's values.
        /// </summary>
        public string StepOperation
        {
            get { return m_StepOperation; }
            set { m_StepOperation = value; }
        }

        /// <summary>
        /// The PSU cases in GetOperationDefaultDescription expect this text to start with the
        /// operation keyword followed by a space.
        /// </summary>
        public string CommandString
        {
            get { return m_CommandString; }
            set { m_CommandString = value; }
        }

        public bool DoStartDelay
        {
            get { return m_DoStartDelay; }
            set { m_DoStartDelay = value; }
        }
        /// <summary>
        /// Used in both branches of GetTotalTimeSec; for measurement steps it is added once before
        /// the repetitions.
        /// </summary>
        public int DelaySec
        {
            get { return m_DelaySec; }
            set { m_DelaySec = value; }
        }
        public bool DoEndDelay
        {
            get { return m_DoEndDelay; }
            set { m_DoEndDelay = value; }
        }
        /// <summary>
        /// Only stored here; GetTotalTimeSec ignores it, even when DoEndDelay is set.
        /// </summary>
        public int EndDelaySec
        {
            get { return m_EndDelaySec; }
            set { m_EndDelaySec = value; }
        }

        public bool Discovery
        {
            get { return m_Discovery; }
            set { m_Discovery = value; }
        }

        public enDiscoveryMode DiscoveryMode
        {
            get { return m_DiscoveryMode; }
            set { m_DiscoveryMode = value; }
        }

        public enDiscoveryChannels DiscoveryChannels
        {
            get { return m_DiscoveryChannels; }
            set { m_DiscoveryChannels = value; }
        }

        public bool DiscoveryCheckSerial
        {
            get { return m_DiscoveryCheckSerial; }
            set { m_DiscoveryCheckSerial = value; }
        }

        public bool StartAmplifierCommunications
        {
            get { return m_StartAmplifierCommunications; }
            set { m_StartAmplifierCommunications = value; }
        }
        public bool StopAmplifierCommunications
        {
            get { return m_StopAmplifierCommunications; }
            set { m_StopAmplifierCommunications = value; }
        }

        /// <summary>
        /// The getter goes through GetStepExtendedDescription, which today returns the stored text
        /// unchanged.
        /// </summary>
        public string Description
        {
            get { return GetStepExtendedDescription(); }
            // Writes the field directly, while the getter goes through GetStepExtendedDescription.
            set { m_Description = value; }
        }

        public string ChannelLoads
        {
            get { return m_ChannelLoads; }
            set { m_ChannelLoads = value; }
        }

        public bool SetAudioRouting
        {
            get { return m_SetAudioRouting; }
            set { m_SetAudioRouting = value; }
        }

        public string PlaybackDeviceName
        {
            get { return m_PlaybackDeviceName; }
            set { m_PlaybackDeviceName = value; }
        }

        /// <summary>
        /// Always reads false and discards writes; it stays as a property so the name can still
        /// appear in saved XML and in bound views.
        /// </summary>
        public bool SetLoadStimulusForStep
        {
            get { return false; }
            set {  }
        }

        public bool SetLoadForStep
        {
            get { return m_SetLoadForStep; }
            set { m_SetLoadForStep = value; }
        }
        public bool SetStimulusForStep
        {
            get { return m_SetStimulusForStep; }
            set { m_SetStimulusForStep = value; }
        }

        public bool RemoveLoadAfterStep
        {
            get { return m_RemoveLoadAfterStep; }
            set { m_RemoveLoadAfterStep = value; }
        }
        public bool RemoveStimulusAfterStep
        {
            get { return m_RemoveStimulusAfterStep; }
            set { m_RemoveStimulusAfterStep = value; }
        }

        /// <summary>
        /// The property name differs from its field; XmlSerializer uses the property name, so saved
        /// files carry ParallelLoads.
        /// </summary>
        public bool ParallelLoads
        {
            get { return m_LoadParallel; }
            set { m_LoadParallel = value; }
        }

        public string InputSignal
        {
            get { return m_InputSignal; }
            set { m_InputSignal = value; }
        }

        public string MeasurementsDescription
        {
            get { return m_MeasurementsDescription; }
            set { m_MeasurementsDescription = value; }
        }
        /// <summary>
        /// Read by GetTotalTimeSec only for OP_MEASUREMENTS steps; for all other operations it does
        /// not change the estimate.
        /// </summary>
        public int RepeatNum
        {
            get { return m_RepeatNum; }
            set { m_RepeatNum = value; }
        }
        /// <summary>
        /// Multiplied by RepeatNum in GetTotalTimeSec, and only when RepeatNum is positive.
        /// </summary>
        public int RepeatIntervalSec
        {
            get { return m_RepeatIntervalSec; }
            set { m_RepeatIntervalSec = value; }
        }
        /// <summary>
        /// Stored and serialized only; no method in this class reads it.
        /// </summary>
        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public InputRouting InputRouting
        {
            get { return m_InputRouting; }
            set { m_InputRouting = value; }
        }

        public AES3InputRouting AES3InputRouting
        {
            get { return m_AES3InputRouting; }
            set { m_AES3InputRouting = value; }
        }

        public SwitchBehaviour SwitchBehaviour
        {
            get { return m_SwitchBehaviour; }
            set { m_SwitchBehaviour = value; }
        }

        public bool DSP
        {
            get { return m_DSP; }
            set { m_DSP = value; }
        }

        public bool UpdateFirmware
        {
            get { return m_UpdateFirmware; }
            set { m_UpdateFirmware = value; }
        }

        public string FirmwareFile
        {
            get { return m_FirmwareFile; }
            set { m_FirmwareFile = value; }
        }

        /// <summary>
        /// TivaCoreVer and TivaBootVer are the XML names of the two Tiva version fields; renaming
        /// either property changes the element that saved plans are read from.
        /// </summary>
        public string TivaCoreVer
        {
            get { return m_TivaCoreFWVersion; }
            set { m_TivaCoreFWVersion = value; }
        }
        public string TivaBootVer
        {
            get { return m_TivaBootFWVersion; }
            set { m_TivaBootFWVersion = value; }
        }

        public string APxProjectFile
        {
            get { return m_APxProjectFile; }
            set { m_APxProjectFile = value; }
        }
        public string APxSignalPath
        {
            get { return m_APxSignalPath; }
            set { m_APxSignalPath = value; }
        }

        public string APxSelectedMeasurement
        {
            get { return m_APxSelectedMeasurement; }
            set { m_APxSelectedMeasurement = value; }
        }
        public string ApxModel
        {
            get { return m_ApxModel; }
            set { m_ApxModel = value; }
        }

        public bool APxRunSigPath
        {
            get { return m_APxRunSigPath; }
            set { m_APxRunSigPath = value; }
        }
        public bool ApxGenerator
        {
            get { return m_ApxGenerator; }
            set { m_ApxGenerator = value; }
        }
        public bool APxSaveSigPathReport
        {
            get { return m_APxSaveSigPathReport; }
            set { m_APxSaveSigPathReport = value; }
        }
        public bool APxSaveMeasReport
        {
            get { return m_APxSaveMeasReport; }
            set { m_APxSaveMeasReport = value; }
        }
        public bool APxPDFReport
        {
            get { return m_APxPDFReport; }
            set { m_APxPDFReport = value; }
        }
        public bool APxCSVReport
        {
            get { return m_APxCSVReport; }
            set { m_APxCSVReport = value; }
        }
        public string APxCh1Name
        {
            get { return m_APxCh1Name; }
            set { m_APxCh1Name = value; }
        }
        public string APxCh2Name
        {
            get { return m_APxCh2Name; }
            set { m_APxCh2Name = value; }
        }

        public bool ForceMAC
        {
            get { return m_forceMAC; }
            set { m_forceMAC = value; }
        }

        /// <summary>
        /// Read-only list, so the XML loader and callers fill it by adding entries rather than
        /// assigning a new list.
        /// </summary>
        public List<string> Parameters
        {
            get { return m_StepParameters; }
        }
        /// <summary>
        /// Value in minutes, defaulting to 10.
        /// </summary>
        public int FirmwareUpdateTimeoutMin
        {
            get { return m_FirmwareUpdateTimeoutMin; }
            set { m_FirmwareUpdateTimeoutMin = value; }
        }

        public bool EthernetRouting
        {
            get { return m_EthernetRouting; }
            set { m_EthernetRouting = value; }
        }
        public string EthernetFront
        {
            get { return m_EthernetFront; }
            set { m_EthernetFront = value; }
        }
        public string EthernetRear
        {
            get { return m_EthernetRear; }
            set { m_EthernetRear = value; }
        }
        public string GigabitRear
        {
            get { return m_GigabitRear; }
            set { m_GigabitRear = value; }
        }

        public bool SetPowerSupply
        {
            get { return m_SetPowerSupply; }
            set { m_SetPowerSupply = value; }
        }
        public enSupplyVoltage PowerSupply
        {
            get { return m_PowerSupply; }
            set { m_PowerSupply = value; }
        }
        public bool RemovePowerAfterStep
        {
            get { return m_RemovePowerAfterStep; }
            set { m_RemovePowerAfterStep = value; }
        }

        public bool SetActivePreset
        {
            get { return m_SetActivePreset; }
            set { m_SetActivePreset = value; }
        }
        public int NumModule
        {
            get { return m_NumModule; }
            set { m_NumModule = value; }
        }
        public int NumPreset
        {
            get { return m_NumPreset; }
            set { m_NumPreset = value; }
        }
        /// <summary>
        /// Stored only; preset timing is not counted by GetTotalTimeSec.
        /// </summary>
        public int PresetDelaySec
        {
            get { return m_PresetDelaySec; }
            set { m_PresetDelaySec = value; }
        }

        /// <summary>
        /// GetTotalTimeSec does not check this flag, so a disabled step still counts toward the
        /// time estimate.
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
        public bool BreakBefore
        {
            get { return m_BreakBefore; }
            set { m_BreakBefore = value; }
        }
        public bool BreakAfter
        {
            get { return m_BreakAfter; }
            set { m_BreakAfter = value; }
        }
        public string BoardCode
        {
            get { return m_BoardCode; }
            set { m_BoardCode = value; }
        }
        public string FirmwareVersion
        {
            get { return m_FirmwareVersion; }
            set { m_FirmwareVersion = value; }
        }
        public bool LogMeasurementsInSessionSummary
        {
            get { return m_LogMeasurementsInSessionSummary; }
            set { m_LogMeasurementsInSessionSummary = value; }
        }

        #region Iris Parameters
        public bool GenerateIRISCodes
        {
            get { return m_GenerateIRISCodes; }
            set { m_GenerateIRISCodes = value; }
        }

        public string IRISActivityCode
        {
            get { return m_IRISActivityCode; }
            set { m_IRISActivityCode = value; }
        }

        public string IRISActivityDescription
        {
            get { return m_IRISActivityDescription; }
            set { m_IRISActivityDescription = value; }
        }

        public string IRISSymptomsCode
        {
            get { return m_IRISSymptomsCode; }
            set { m_IRISSymptomsCode = value; }
        }

        public string IRISSymptomsDescription
        {
            get { return m_IRISSymptomsDescription; }
            set { m_IRISSymptomsDescription = value; }
        }

        public string IRISAreaCode
        {
            get { return m_IRISAreaCode; }
            set { m_IRISAreaCode = value; }
        }

        public string IRISAreaDescription
        {
            get { return m_IRISAreaDescription; }
            set { m_IRISAreaDescription = value; }
        }

        public string IRISConditionsCode
        {
            get { return m_IRISConditionsCode; }
            set { m_IRISConditionsCode = value; }
        }

        public string IRISConditionsDescription
        {
            get { return m_IRISConditionsDescription; }
            set { m_IRISConditionsDescription = value; }
        }

        public string IRISChannelsCode
        {
            get { return m_IRISChannelsCode; }
            set { m_IRISChannelsCode = value; }
        }

        public string IRISChannelsDescription
        {
            get { return m_IRISChannelsDescription; }
            set { m_IRISChannelsDescription = value; }
        }

        /// <summary>
        /// IRISNotes and IRISFailureDescription are auto-properties and start as null, unlike the
        /// other IRIS strings, which start as "".
        /// </summary>
        public string IRISNotes
        {
            get;
            set;
        }

        public string IRISFailureDescription
        {
            get;
            set;
        }
        #endregion

        public string WarningMessage
        {
            get { return m_WarningMessage; }
            set { m_WarningMessage = value; }
        }

        public bool BlinkActiveDevice
        {
            get { return m_BlinkActiveDevice; }
            set { m_BlinkActiveDevice = value; }
        }

        public string Model
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        #region K parameters
        /// <summary>
        /// Kept as an int with a default of 200, while the neighbouring K parameters are text.
        /// </summary>
        public int FakeTemperature
        {
            get { return m_FakeTemperature; }
            set { m_FakeTemperature = value; }
        }
        public string KParm_InputGain1
        {
            get { return m_KParm_InputGain1; }
            set { m_KParm_InputGain1 = value; }
        }
        public string KParm_InputGain2
        {
            get { return m_KParm_InputGain2; }
            set { m_KParm_InputGain2 = value; }
        }
        public string KParm_MaxOutVoltage1
        {
            get { return m_KParm_MaxOutVoltage1; }
            set { m_KParm_MaxOutVoltage1 = value; }
        }
        public string KParm_MaxOutVoltage2
        {
            get { return m_KParm_MaxOutVoltage2; }
            set { m_KParm_MaxOutVoltage2 = value; }
        }
        public string KParm_MaxMainsCurrent
        {
            get { return m_KParm_MaxMainsCurrent; }
            set { m_KParm_MaxMainsCurrent = value; }
        }
        public bool KParm_ClipEnabled1
        {
            get { return m_KParm_ClipEnabled1; }
            set { m_KParm_ClipEnabled1 = value; }
        }
        public bool KParm_ClipEnabled2
        {
            get { return m_KParm_ClipEnabled2; }
            set { m_KParm_ClipEnabled2 = value; }
        }
        public bool KParm_GateEnabled1
        {
            get { return m_KParm_GateEnabled1; }
            set { m_KParm_GateEnabled1 = value; }
        }
        public bool KParm_GateEnabled2
        {
            get { return m_KParm_GateEnabled2; }
            set { m_KParm_GateEnabled2 = value; }
        }
        public string KParm_IdleTime
        {
            get { return m_KParm_IdleTime; }
            set { m_KParm_IdleTime = value; }
        }
        #endregion

        /// <summary>
        /// The name carries a K10 prefix that its backing field m_KPrivomexOutputVoltage lacks; the
        /// XML element follows the property name.
        /// </summary>
        public string K10PrivomexOutputVoltage
        {
            get { return m_KPrivomexOutputVoltage; }
            set { m_KPrivomexOutputVoltage = value; }
        }
        public string GPIO_CheckPattern
        {
            get { return m_GPIO_CheckPattern; }
            set { m_GPIO_CheckPattern = value; }
        }
        /// <summary>
        /// Free text with a default of "Peak"; no value is checked here.
        /// </summary>
        public string PALMeasureMode
        {
            get { return m_PAL_MeasureMode; }
            set { m_PAL_MeasureMode = value; }
        }
        #endregion

        #region Public methods and functions
        /// <summary>
        /// Same XML round-trip copy as TestPlanSlot.DeepClone: Measurements, Parameters and other
        /// lists are rebuilt, and members XmlSerializer cannot write are not copied.
        /// </summary>
        public TestPlanStep DeepClone()
        {
            // The stream is disposed when the block ends, after Deserialize has read the whole
            // copy.
            using (MemoryStream ms = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TestPlanStep));
                serializer.Serialize(ms, this);
                // Rewinding is required: after Serialize the position is at the end, and
                // Deserialize would find no XML there.
                ms.Position = 0;

                // The result is a separate object graph; edits to the clone or its lists do not
                // reach this step.
                return (TestPlanStep)serializer.Deserialize(ms);
            }
        }

        /// <summary>
        /// The op argument picks the case; without a command-based text the table description of
        /// op is returned.
        /// </summary>
        public string GetOperationDefaultDescription(string op)
        {
            // The switch tests the op argument, not StepOperation, but each case reads this step's
            // BoardCode and CommandString, so passing another op still uses this step's data.
            switch (op)
            {
                case "OP_FIRMWARE_OPERATIONS":
                    {
                        // With BoardCode "B1" the result is "Program Firmware B1"; with "" it is
                        // just "Program Firmware".
                        string desc = "Program Firmware";

                        // Compares with "" only; a null BoardCode still passes the check and adds
                        // nothing but a trailing space.
                        if (this.BoardCode != "")
                            desc += " " + this.BoardCode;

                        return desc;
                    } 
                // Same pattern as the firmware case, e.g. "Check Firmware version B1".
                case "OP_VERIFY_FIRMWARE_VERSION":
                     {
                         string desc = "Check Firmware version";

                         if (this.BoardCode != "")
                             desc += " " + this.BoardCode;

                         return desc;
                    } 
                // For the PSU cases the command keyword is swapped for a readable label, e.g.
                // "PSU_SETUP 12V" becomes "PSU Setup 12V"; the replace needs the trailing space,
                // so a bare keyword is returned as is.
                case "PSU_SETUP":
            {
                        // Replace changes every occurrence of the keyword in the text, not only
                        // the leading one.
                        if (this.CommandString != "")
                            return this.CommandString.Replace("PSU_SETUP ", "PSU Setup ");
                     // An empty CommandString drops out of the switch to the operation's table
                     // description.
                     break;
            }
                // E.g. "PSU_SET_OUTPUT 1 ON" becomes "PSU SetOutput 1 ON".
                case "PSU_SET_OUTPUT":
                    {
                        if (this.CommandString != "")
                            return this.CommandString.Replace("PSU_SET_OUTPUT ", "PSU SetOutput ");
                        break;
                    }
                // E.g. "PSU_SET_GEN_OUTPUT 2" becomes "PSU SetGenOutput 2"; this keyword has its
                // own case, so the PSU_SET_OUTPUT replacement never applies to it.
                case "PSU_SET_GEN_OUTPUT":
                    {
                        if (this.CommandString != "")
                            return this.CommandString.Replace("PSU_SET_GEN_OUTPUT ", "PSU SetGenOutput ");
                        break;
                    }
                // These operations use the raw command text as their description when there is
                // one, otherwise the table description.
                case "PSU_RESET":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                            break;
                    }
                // Both labels share one block, so X_SET_VALUE and X_CHECK_VALUE are described
                // identically.
                case "X_SET_VALUE":
                case "X_CHECK_VALUE":
                    {
                        if (this.CommandString != "")
                            return this.CommandString ;
                        break;
                    }
                // This case and the ones down to OP_8CH_WRITE_EEPROM behave the same: non-empty
                // command text is returned unchanged, otherwise the table description is used.
                case "X_CHECK_WIFI":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "X_FIRMWARE_UPDATE":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "X_TIVA_EEPROM":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }

                case "X_USB_TEST":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "X_SD_TEST":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "HV_ACW":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "HV_GBON":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                case "OP_8CH_WRITE_EEPROM":
                    {
                        if (this.CommandString != "")
                            return this.CommandString;
                        break;
                    }
                // Operations without a case of their own go straight to the table lookup below.
                default:
                    break;
            }

            // Reached by default and by every case that breaks on an empty CommandString; the
            // lookup uses op, not StepOperation.
            return Operations.GetByName(op).Description;
        }

        /// <summary>
        /// Estimated step time in seconds. Measurement steps: with RepeatNum 3, DelaySec 2 and
        /// RepeatIntervalSec 10, time is 2 + 3 * 10 = 32. Other steps add the operation's default
        /// delay to DelaySec, e.g. 1 + 5 = 6.
        /// </summary>
        public int GetTotalTimeSec()
        {
            int time = 0;

            // The string comparison is exact and case-sensitive, so "op_measurements" takes the
            // other branch.
            if (this.m_StepOperation == "OP_MEASUREMENTS")
            {
                // A RepeatNum of zero or less is not treated as a count; the interval is ignored.
                if (this.m_RepeatNum > 0)
                {
                    // All three terms are ints, so very large repeat values can overflow silently
                    // instead of failing.
                    time = this.m_DelaySec + this.m_RepeatNum * this.m_RepeatIntervalSec;
                }
                else
                {
                    // Subtracting a non-positive RepeatNum adds its magnitude as seconds, e.g.
                    // DelaySec 2 and RepeatNum -30 give 32.
                    time = this.m_DelaySec - this.m_RepeatNum;
                }
            }
            else
            {
                // The operation's default delay is added on top of DelaySec, and a new step's
                // DelaySec already starts from that default, so it counts twice unless edited.
                time = this.m_DelaySec + Operations.GetByName(m_StepOperation).DefaultDelaySec;
            }

            // The value is in seconds and may be negative if DelaySec or the interval is negative.
            return time;
        }

        /// <summary>
        /// The only place the Description getter reads from; it returns the field as stored.
        /// </summary>
        private string GetStepExtendedDescription()
        {
            return this.m_Description;
        }

        /// <summary>
        /// Replaces the stored description with the raw command text, even when it is empty.
        /// </summary>
        public void UpdateDescription()
        {
            // Afterwards the Description getter returns the command text;
            // GetOperationDefaultDescription never writes this field, so its labels are kept only
            // if a caller assigns them.
            this.m_Description = CommandString;
        }
        #endregion
    }


    /// <summary>
    /// One entry of the operation table: name, default description, default delay in seconds and
    /// category.
    /// </summary>
    public class TestPlanStepOperation
    {
        #region Public members
        /// <summary>
        /// The initializers are overwritten by the only constructor, which sets all four fields;
        /// the fields stay public and writable afterwards.
        /// </summary>
        public string Name = "OP_UNDEFINED";
        public string Description = "";
        /// <summary>
        /// TestPlanStep copies this into a new step's DelaySec and also adds it again in
        /// GetTotalTimeSec for non-measurement steps.
        /// </summary>
        public int DefaultDelaySec;
        /// <summary>
        /// Category used to group operations; nothing in this file reads it.
        /// </summary>
        public OperationType Type = OperationType.AMP_Generic;
        #endregion

        #region Constructors
        public TestPlanStepOperation(string OPName, string OPDescription, int OPDefaultDelaySec, OperationType OPType)
        {
            Name = OPName;
            Description = OPDescription;
            DefaultDelaySec = OPDefaultDelaySec;
            Type = OPType;
        }
        #endregion
    }
}
